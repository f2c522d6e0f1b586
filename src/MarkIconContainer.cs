using System;
using UnityEngine;

/// <summary>
/// A helper class to store information about what sprite and mark is stored in what index in the mark icon prefab
/// </summary>
public class MarkIconContainer : MonoBehaviour
{
    [SerializeField] private MarkIcon[] markIcons;

    /// <summary>
    /// Finds the mark icon for the given mark type and position
    /// </summary>
    /// <param name="markType"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public MarkIcon FindIcon(MarkType markType, MarkIcon.Position position = MarkIcon.Position.Start)
    {
        // Linear scan, so with duplicate type and position the first entry wins. Returns null when
        // nothing matches, so callers must check.
        for (var i = 0; i < markIcons.Length; i++)
        {
            if (markIcons[i].markType == markType && markIcons[i].position == position)
            {
                return markIcons[i];
            }
        }

        return null;
    }
}

/// <summary>
/// Stores information about what mark is at what index of the icon container, and the label format
/// </summary>
[Serializable]
public class MarkIcon
{
    public enum Position
    {
        Start,
        End
    }

    public string name;
    public Sprite icon;
    public string labelFormat;
    public MarkType markType;
    public Position position;

    [HideInInspector] public GameObject gameObject;

    public MarkIcon Clone()
    {
        // Shallow copy, so the clone shares the same Sprite and gameObject references.
        return (MarkIcon)MemberwiseClone();
    }
}
