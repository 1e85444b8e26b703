// Stand-in for the MsgPack-CLI serializer namespace (MsgPack.Serialization; the package is not
// served): MessagePackSerializer.Get hands packing and unpacking on to the served MessagePack
// package with its contractless resolver, so plain classes pack by their public members.
using System;
using MessagePack.Resolvers;

namespace MsgPack.Serialization
{
	public class MessagePackSerializer
	{
		readonly Type type;

		MessagePackSerializer(Type type) { this.type = type; }

		public static MessagePackSerializer Get(Type type) { return new MessagePackSerializer(type); }

		public byte[] PackSingleObject(object value)
		{
			return global::MessagePack.MessagePackSerializer.Serialize(type, value, ContractlessStandardResolver.Options);
		}

		public object UnpackSingleObject(byte[] bytes)
		{
			return global::MessagePack.MessagePackSerializer.Deserialize(type, bytes, ContractlessStandardResolver.Options);
		}
	}
}
