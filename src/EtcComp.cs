/*
 * Holds the type for an etc component on top of the shared Comp base.
 */
using UnityEngine;

public class EtcComp : Comp
{
    public EtcType m_EtcType;
}
