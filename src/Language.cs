/*
 * Supported languages; chinese comes first, so it is the default value.
 */
using UnityEngine;

public enum Language
{
    chinese,
    english
}
