using System.Text;
using Xunit;

// The jobs that compile without the engine: text formatting and the data compression that the
// client's save and network code rest on.
public class CoreTests
{
	[Fact]
	public void PrintfFormatsEachSpecifierInOrder()
	{
		Assert.Equal("Lv 7 of 10: slime", Printf.printf("Lv %d of %d: %s", 7, 10, "slime"));
	}

	[Fact]
	public void ZlibAndGZipRoundTrip()
	{
		byte[] data = Encoding.UTF8.GetBytes("monster monster monster monster");
		Assert.Equal(data, Compress.ZlibDeCompress(Compress.ZlibCompress(data)));
		Assert.Equal(data, Compress.GZipDeCompress(Compress.GZipCompress(data)));
	}
}
