/*
 * Represents a protobuf-net message whose single declared field, number 1, repeats
 * Language_BanderDaDuItem entries. Fields outside that contract are stored in the extension object
 * rather than dropped.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"Language_BanderDaDu")]
    [global::System.Serializable]
    public class Language_BanderDaDu : global::ProtoBuf.IExtensible
    {
        public Language_BanderDaDu() {}
        
        /// <summary>
        /// No setter exists, so protobuf-net adds each decoded item to this list; callers edit the
        /// message by changing the list's contents.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Language_BanderDaDuItem> _mSzDataList = new global::System.Collections.Generic.List<Language_BanderDaDuItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"mSzDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Language_BanderDaDuItem> mSzDataList
        {
            get { return _mSzDataList; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
