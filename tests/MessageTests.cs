using com.galbevo.request;
using FlatBuffers;
using Xunit;

public class MessageTests
{
	[Fact]
	public void UserMessageReadsBackWhatWasBuilt()
	{
		var b = new FlatBufferBuilder(64);
		var user = User.CreateUser(b, b.CreateString("tok"), b.CreateString("key"), b.CreateString("Racer_7"), 3, 120, 4500, 12);
		b.Finish(user.Value);
		var read = User.GetRootAsUser(new ByteBuffer(b.SizedByteArray()));
		Assert.Equal("Racer_7", read.Name);
		Assert.Equal(3, read.Level);
		Assert.Equal(120, read.Rp);
		Assert.Equal(4500, read.Cash);
		Assert.Equal(12, read.Gold);
		Assert.Equal("tok", read.Token);
	}
}
