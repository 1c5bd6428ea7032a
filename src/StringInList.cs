/*
 * An inspector attribute carrying string choices, taken from GamePrefsKeys.Types by default, from
 * the arguments, or from a named method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class StringInList : PropertyAttribute
{
    public string[] List { get; private set; }

    public StringInList()
    {
        List = GamePrefsKeys.Types;
    }

    public StringInList(params string[] list)
    {
        List = list;
    }

    public StringInList(Type type, string methodName)
    {
        // Invoking with no target and no arguments needs a static parameterless method, and a
        // result that isn't a string array leaves List null.
        MethodInfo method = type.GetMethod(methodName);
        if (method != null)
            List = method.Invoke(null, null) as string[];
        else
            Debug.LogError("NO SUCH METHOD " + methodName + " FOR " + type);
    }
}
