/*
 * MonoBehaviour with no members, so it only marks a GameObject.
 */
using System.Timers;
using System.Xml.XPath;
using UnityEngine;

public class InteractiveLabel : MonoBehaviour
{
}
