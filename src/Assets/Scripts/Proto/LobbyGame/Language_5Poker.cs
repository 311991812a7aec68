/*
 * Carries a protobuf-net message made of one repeated field, number 1, listing Language_5PokerItem
 * entries, with an extension slot that retains fields this type does not declare.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"Language_5Poker")]
    [global::System.Serializable]
    public class Language_5Poker : global::ProtoBuf.IExtensible
    {
        public Language_5Poker() {}
        
        /// <summary>
        /// Get-only and created with the object, so protobuf-net merges decoded entries into it; an
        /// instance reused for a second read keeps the earlier items too.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Language_5PokerItem> _mSzDataList = new global::System.Collections.Generic.List<Language_5PokerItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"mSzDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Language_5PokerItem> mSzDataList
        {
            get { return _mSzDataList; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
