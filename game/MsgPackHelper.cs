using System;
using MsgPack.Serialization;

/// <summary>
/// Packs objects to MessagePack bytes for the cloud and unpacks them by type.
/// </summary>
public class MsgPackHelper
{
	public static byte[] Pack(object obj)
	{
		return MessagePackSerializer.Get(obj.GetType()).PackSingleObject(obj);
	}

	public static object UnPack(byte[] bytes, Type type)
	{
		return MessagePackSerializer.Get(type).UnpackSingleObject(bytes);
	}
}
