/*
 * Hands out interned strings for -1 to 198 from a table filled once. For example, GetNumIntern(5)
 * reads slot 6, which holds "5".
 */
using UnityEngine;

public static class ConstStringTable
{
  private static string[] secDict = new string[200];

  static ConstStringTable()
  {
    for (int i=0; i<200; i++)
    {
      secDict[i] = string.Intern((i-1).ToString());
    }
  }

  public static string GetNumIntern(int num)
  {
    if(num<-1 || num > 198)
    {
      return num.ToString();
    }
    else
    {
      return secDict[num+1];
    }
  }

}
