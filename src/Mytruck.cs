/*
 * Holds two serializable integers: a truck grade and a truck index.
 */
using System;

[Serializable]
public class Mytruck
{
    public int truckgrade;
    public int truckindex;
}
