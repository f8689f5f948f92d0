/*
 * Copies the state of one component onto another of the same runtime type by reflection, and adds
 * a new component to a GameObject filled from an existing one; AddComponent relies on GetCopyOf
 * for that copy.
 */
using System;
using UnityEngine;
using System.Reflection;
using UnityEngine.UI;

namespace TELRATO
{
    public static class UtilityEx
    {
        public static T GetCopyOf<T>(this Component comp, T other) where T : Component
        {
            Type type = comp.GetType();
            if (type != other.GetType())
                return null; // type mis-match

            // DeclaredOnly restricts copying to members declared on the exact runtime type, so
            // anything inherited from base classes is left untouched.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
            PropertyInfo[] pinfos = type.GetProperties(flags);

            foreach (var pinfo in pinfos)
            {
                if (pinfo.CanWrite)
                {
                    try
                    {
                        pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                    }
                    catch { }
                }
            }

            FieldInfo[] finfos = type.GetFields(flags);
            foreach (var finfo in finfos)
            {
                finfo.SetValue(comp, finfo.GetValue(other));
            }
            return comp as T;
        }

        public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
        {
            return go.AddComponent<T>().GetCopyOf(toAdd) as T;
        }
    }
}
