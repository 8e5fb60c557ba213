/*
 * Serializable data: one grade number and a list of Mytruck entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class myfoodtruckdata
{
    public int m_MyFoodTruckGrade;
    public List<Mytruck> gradelist = new List<Mytruck>();
}
