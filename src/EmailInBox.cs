/*
 * Wraps an OriginEmail with a checked flag that starts false.
 */
using System.Timers;
using System.Xml.XPath;
using UnityEngine;

public class EmailInBox
{
	public OriginEmail email;

	public bool EmailIsCheck;

	public EmailInBox(OriginEmail email)
	{
		this.email = email;
		this.EmailIsCheck = false;
	}
}
