/*
 * Keeps one counter in a static field, starting at zero, that can be added to, overwritten or
 * read.
 */
using UnityEngine;

public class LuckBagManager  {
	static int m_number=0;
    public static void AddNumber(int number)
    {
        m_number += number;
    }
    public static void setNumber(int number)
    {
        m_number = number;
    }
    public static int getNumber()
    {
        return m_number;
    }
}
