/*
 * Writes a two-item Language table to a memory stream with protobuf-net and reads it back,
 * checking item count, order and field values.
 */
using System.IO;
using FenbeNex;
using Xunit;

public class ProtoTableTests
{
    [Fact]
    public void LanguageTableRoundTripsThroughProtobuf()
    {
        var table = new Language();
        table.mSzDataList.Add(new LanguageItem { mID = 1001, enValue = "Login", inValue = "Masuk" });
        table.mSzDataList.Add(new LanguageItem { mID = 1002, enValue = "Register" });
        var stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, table);
        // Rewinding is needed; otherwise deserialization starts at the stream's end and reads an
        // empty table.
        stream.Position = 0;
        var read = ProtoBuf.Serializer.Deserialize<Language>(stream);
        Assert.Equal(2, read.mSzDataList.Count);
        Assert.Equal(1001, read.mSzDataList[0].mID);
        Assert.Equal("Masuk", read.mSzDataList[0].inValue);
        // The second item never sets this field, yet it comes back as an empty string, not null.
        Assert.Equal("", read.mSzDataList[1].cnValue);
    }
}
