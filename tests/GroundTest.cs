/*
 * Starts a run with role 2 and checks the nine Ground01 tiles, set 3000 apart. At first they sit
 * around the origin. After 1600 frames, once the role is past z 1500, they have moved one row
 * forward to z 0, 3000 and 6000.
 */
using System.Linq;
using Xunit;

public class GroundTest
{
    [Fact]
    public void PassingATilesEdgeLaysTheNineTilesAroundTheNewOne()
    {
        string data = Player.Returning("\"PlayerRole\":2,\"PlayerRoles\":[1,2]");
        string output = Player.Play(data, "click Button_Start; frames 2; world; frames 1600; world");
        var start = Player.Positions(Player.Part(output, "world"), "Ground01").OrderBy(p => p.z).ThenBy(p => p.x).ToList();
        // Sorted by z and then by x, the expected grid is x -3000, 0 and 3000 at z -3000, then the
        // same x values at z 0 and at z 3000.
        Assert.Equal(new[] { -3000f, 0, 3000 }.SelectMany(z => new[] { -3000f, 0, 3000 }.Select(x => (x, z))), start);
        var moved = Player.Positions(Player.Part(output, "world", 1), "Ground01").OrderBy(p => p.z).ThenBy(p => p.x).ToList();
        Assert.True(Player.Positions(Player.Part(output, "world", 1), "Role02")[0].z > 1500);
        Assert.Equal(new[] { 0f, 3000, 6000 }.SelectMany(z => new[] { -3000f, 0, 3000 }.Select(x => (x, z))), moved);
    }
}
