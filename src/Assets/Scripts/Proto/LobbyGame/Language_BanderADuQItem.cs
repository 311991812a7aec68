/*
 * Maps one Language_BanderADuQItem record onto protobuf-net: an int mID as field 1 and three
 * strings enValue, thValue and inValue as fields 2 to 4. All are optional, and a field holding its
 * default, 0 or an empty string, is left out when writing.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"Language_BanderADuQItem")]
    [global::System.Serializable]
    public class Language_BanderADuQItem : global::ProtoBuf.IExtensible
    {
        public Language_BanderADuQItem() {}
        
        private int _mID;
        /// <summary>
        /// Encoded as a varint, so an mID of 300 takes two bytes while any negative mID takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mID
        {
            get { return _mID; }
            set { _mID = value; }
        }

        /// <summary>
        /// The three string fields start as string.Empty to match their DefaultValue of an empty
        /// string, so a missing field reads back as empty rather than null and an empty one is not
        /// written.
        /// </summary>
        private string _enValue = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string enValue
        {
            get { return _enValue; }
            set { _enValue = value; }
        }

        private string _thValue = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"thValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string thValue
        {
            get { return _thValue; }
            set { _thValue = value; }
        }

        private string _inValue = string.Empty;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"inValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string inValue
        {
            get { return _inValue; }
            set { _inValue = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
