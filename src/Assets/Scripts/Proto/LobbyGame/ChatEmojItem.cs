/*
 * Describes one ChatEmojItem record as a protobuf-net message with four optional fields: three
 * ints written as varints and one string. Fields left at their defaults are not written, and
 * unknown fields read from the wire go to the extension object.
 */
namespace FenbeNex
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    #pragma warning disable CS1591, CS0612, CS3021
    
    [global::ProtoBuf.ProtoContract(Name=@"ChatEmojItem")]
    [global::System.Serializable]
    public class ChatEmojItem : global::ProtoBuf.IExtensible
    {
        public ChatEmojItem() {}
        
        private int _mID;
        /// <summary>
        /// TwosComplement writes a plain varint: small non-negative IDs take one or two bytes, but
        /// a negative value such as -1 takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mID
        {
            get { return _mID; }
            set { _mID = value; }
        }

        private int _mGameID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mGameID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mGameID
        {
            get { return _mGameID; }
            set { _mGameID = value; }
        }

        /// <summary>
        /// Starts as an empty string so it matches the DefaultValue below; an unset name is then
        /// skipped when writing and reads back as empty, not null.
        /// </summary>
        private string _mEmojName = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mEmojName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string mEmojName
        {
            get { return _mEmojName; }
            set { _mEmojName = value; }
        }

        private int _mSoundID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"mSoundID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mSoundID
        {
            get { return _mSoundID; }
            set { _mSoundID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
