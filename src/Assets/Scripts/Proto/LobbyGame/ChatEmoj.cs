/*
 * Wraps a repeated list of ChatEmojItem records as protobuf-net field 1, the message's only
 * declared field, and keeps any fields it does not recognise in a lazily made extension object.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"ChatEmoj")]
    [global::System.Serializable]
    public class ChatEmoj : global::ProtoBuf.IExtensible
    {
        public ChatEmoj() {}
        
        /// <summary>
        /// Never reassigned, so deserializing fills this same list in place, adding to whatever it
        /// already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ChatEmojItem> _mSzDataList = new global::System.Collections.Generic.List<ChatEmojItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"mSzDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ChatEmojItem> mSzDataList
        {
            get { return _mSzDataList; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
