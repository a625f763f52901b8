/*
 * Declares binding search scopes and an attribute whose path, scope and optional flag are set only
 * in its constructor, defaulting to empty, InChildren and false.
 */
using UnityEngine;
using System;

public enum BindRange
{
    InChildren,
    InSamePrefab,
    InHierarchy,
    InProject,
}

public class AutoBindAttribute : Attribute
{
    public string path { get; private set; }
    public bool optional { get; private set; }
    public BindRange bindRange { get; private set; }

    public AutoBindAttribute(string vPath = "", BindRange vBindRange = BindRange.InChildren, bool vOptional = false)
    {
        this.path = vPath;
        this.bindRange = vBindRange;
        this.optional = vOptional;
    }
}
