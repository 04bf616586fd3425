/*
 * Checks that the first level's music fades in from 0.00 to 1.00, never dropping and never rising
 * more than 0.21 between samples.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The music's cross-fade.</summary>
public class MusicTests
{
	[Fact]
	public void ANewGameSoonAfterTheMenuMusicStartedFadesTheWorldMusicInFromSilenceWithoutAJump()
	{
		// Twelve prints, 30 frames apart, sample the volume while the world music fades in.
		string output = Game.InLevel(string.Concat(Enumerable.Repeat("show;frames 30;", 12)));
		Game.InOrder(output, "scene: ExWorld1_Lvl1", "MUSIC_WORLD_1 0.00", "MUSIC_WORLD_1 1.00");
		float[] volumes = Regex.Matches(output, @"MUSIC_WORLD_1 ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		for (int i = 1; i < volumes.Length; i++)
			Assert.InRange(volumes[i] - volumes[i - 1], 0f, 0.21f);
	}
}
