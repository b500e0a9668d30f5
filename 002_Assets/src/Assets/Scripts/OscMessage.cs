/*
 * Holds an OSC address string and its list of untyped argument values.
 */
using UnityEngine;
using System.Collections;

public class OscMessage
{
    public string Address;
    public ArrayList Values;

    public OscMessage()
    {
        Values = new ArrayList();
    }
}
