/*
 * Holds a protobuf-net message whose only declared field, number 1, is a repeated list of
 * ChatCommonItem entries. Unknown fields met while reading are kept in an extension slot.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"ChatCommon")]
    [global::System.Serializable]
    public class ChatCommon : global::ProtoBuf.IExtensible
    {
        public ChatCommon() {}
        
        /// <summary>
        /// Readonly and get-only, so protobuf-net adds decoded items to this existing list; reading
        /// into a non-empty instance appends.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ChatCommonItem> _mSzDataList = new global::System.Collections.Generic.List<ChatCommonItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"mSzDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ChatCommonItem> mSzDataList
        {
            get { return _mSzDataList; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
