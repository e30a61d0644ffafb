using System;

/// <summary>
/// 一封邮件的内容
/// </summary>
[Serializable]
public class OriginEmail
{
    public EmailType emailType;
    public string title;
    public string sender;
    public string content;
}
