/*
 * Loads the UI extension example scenes and checks what they produce: cells laid out from the
 * scroll position, a pressed cell scrolled to the centre and tinted, a soft mask following a
 * cooldown, and processed outline meshes. Scene loading and frame stepping come from SceneTest, so
 * each test starts on a fresh engine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;
using Xunit;

public class ExampleTests : SceneTest
{
    /// <summary>
    /// Pairs each cell's label with its animator's stateTime and sorts by that time, so the
    /// assertions see cells in scroll order whatever order the find returns them in.
    /// </summary>
    static (string text, float position)[] Cells<T>() where T : MonoBehaviour =>
        Object.FindObjectsOfType<T>().Select(c => (c.GetComponentInChildren<Text>().text, c.GetComponent<Animator>().stateTime)).OrderBy(c => c.stateTime).ToArray();

    [Fact]
    public void CellsAreLaidOutByScrollPosition()
    {
        Load("Example01");
        Run(Frame);
        // Positions are rounded to two places so float drift in stateTime cannot break the tuple
        // comparison; cells are expected 0.2 apart from 0.5.
        Assert.Equal(new[] { ("Cell 0", 0.5f), ("Cell 1", 0.7f), ("Cell 2", 0.9f) }, Cells<Example01ScrollViewCell>().Select(c => (c.text, (float)System.Math.Round(c.position, 2))));
    }

    [Fact]
    public void PressingACellScrollsToItAndSelectsIt()
    {
        Load("Example02");
        var cell = Object.FindObjectsOfType<Example02ScrollViewCell>().First(c => c.DataIndex == 2);
        cell.OnPressed();
        Run(0.5f);
        Assert.Equal(("Cell 2", 0.5f), Cells<Example02ScrollViewCell>().Single(c => c.position == 0.5f));
        // A selected cell is recognised by its image tint, whose blue channel drops below 1.
        var selected = Object.FindObjectsOfType<Example02ScrollViewCell>().Where(c => c.GetComponent<Image>().color.b < 1).Select(c => c.DataIndex);
        Assert.Equal(new[] { 2 }, selected);
    }

    [Fact]
    public void SoftMaskFollowsTheCooldown()
    {
        Load("Cooldown");
        Find<CooldownButton>().StartCooldown();
        Run(1.5f);
        Assert.Equal(0.5f, Find<SoftMaskScript>().CutOff, 1);
        Run(2f);
        Assert.Equal(1f, Find<SoftMaskScript>().CutOff);
    }

    [Fact]
    public void OutlineCopiesHaveSmoothedNormalsAndScaledWidth()
    {
        Load("Outline");
        var outline = Named("Big Cube processed outline");
        var mesh = outline.GetComponent<MeshFilter>().mesh;
        Assert.Equal(24, mesh.vertices.Length);
        Assert.Equal(new Vector3(1, 1, 1).normalized, mesh.normals[System.Array.IndexOf(mesh.vertices, new Vector3(0.5f, 0.5f, 0.5f))]);
        Assert.Equal(0.025f, outline.GetComponent<MeshRenderer>().material.GetFloat("_Width"));
        Assert.Equal(new Vector3(2, 0, 0), outline.transform.position);
        Assert.Equal(0.05f, Named("Cube processed outline").GetComponent<MeshRenderer>().material.GetFloat("_Width"));
    }
}
