using System;

/// <summary>
/// 妈妈的微信消息指令集，规则与其他联系人相同
/// </summary>
[Serializable]
public class MamaWeChatMessageCommand : CharacterWeChatMessageCommand
{
}
