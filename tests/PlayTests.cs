using System.Linq;
using Xunit;

public class PlayTests {
	[Fact]
	public void PlayThenNormalStartsALevel() {
		var g = new Game().Run("tap Play", "tap Normal", "wait 2");
		var s = g.Last;
		Assert.Equal("InGame", s.Name);
		Assert.InRange(s.H, 6, 8);
		Assert.InRange(s.Words.Length, 5, 7);
		Assert.Contains("00:02", s.Lines);
	}
}
