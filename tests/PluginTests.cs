/*
 * Runs Program.Run in-process on plug-in DLLs placed beside the test assembly, capturing output
 * and errors in StringWriters. The tests check the exit code, the printed metadata and source,
 * refused arguments and drawn geometry. Numbers turns printed entity lines back into coordinates,
 * and Bounds takes the extent of segments from them. Checks on geometry compare against the
 * three-decimal text that Format prints, so expected values are written to that precision.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Each plug-in is loaded from its file and run by the example, as the host program does.
public class PluginTests
{
    private static string Dll(string name)
    {
        // AppContext.BaseDirectory is the test output directory, where the plug-in DLLs are
        // expected.
        return Path.Combine(AppContext.BaseDirectory, name + ".dll");
    }

    private static (int Code, string Output, string Error) Run(params string[] args)
    {
        StringWriter output = new StringWriter(), error = new StringWriter();
        int code = Program.Run(args, output, error);
        return (code, output.ToString(), error.ToString());
    }

    /// <summary>
    /// The numbers of each printed entity whose line starts with prefix
    /// </summary>
    private static List<double[]> Numbers(string output, string prefix)
    {
        // Matching the prefix plus a space keeps "arc" from matching longer words. Skip(4) drops
        // the kind, line type, group and layer even when the prefix already names the line type.
        return output.Split('\n').Where(line => line.StartsWith(prefix + " "))
            .Select(line => line.Split(' ').Skip(4).Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray())
            .ToList();
    }

    [Theory]
    [InlineData("closure_panel", "23a7ebcd-2ffe-4508-b7f7-eae882c32e27")]
    [InlineData("fefco0200", "8dc3b7f6-0f2f-4528-8f69-87461e551168")]
    [InlineData("C1050", "d00ab8db-9b6f-433e-b62e-0168731d9941")]
    public void LoadsIdentifiesAndHasNoImpositionOffset(string name, string guid)
    {
        var (code, output, _) = Run(Dll(name));
        Assert.Equal(0, code);
        Assert.Contains("Name: " + name + "\n", output);
        Assert.Contains("Guid: " + guid + "\n", output);
        Assert.Contains("HasEmbeddedThumbnail: False\n", output);
        Assert.Contains("ImpositionOffsetX: 0.000\nImpositionOffsetY: 0.000\n", output);
    }

    [Theory]
    [InlineData("closure_panel", "001_PicPluginclosurepanel/src/Plugin.cs")]
    [InlineData("fefco0200", "002_PicPluginfefco0200/src/plugin.cs")]
    [InlineData("C1050", "003_PicPluginC1050/src/Plugin.cs")]
    public void SourceCodeIsThePluginsOwnSource(string name, string source)
    {
        // The expected source is read from a path four directories above the output directory.
        // EndsWith requires the source to follow the ImpositionOffsetY line directly and verbatim.
        string expected = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../..", source));
        Assert.EndsWith("ImpositionOffsetY: 0.000\n" + expected, Run(Dll(name), "--source").Output);
    }

    [Theory]
    [InlineData("zz=1", "zz")]
    [InlineData("r=abc", "r=abc")]
    public void RefusesAnUnknownNameOrANonNumberAndDrawsNothing(string argument, string named)
    {
        // A bad argument should give exit code 1 and name the offender in the error: "zz" through
        // the stack's exception message, or the whole "r=abc".
        var (code, output, error) = Run(Dll("closure_panel"), argument);
        Assert.Equal(1, code);
        Assert.Contains(named, error);
        Assert.DoesNotContain("segment", output);
    }

    [Fact]
    public void ClosurePanelJoinsTheTopEdgeWithArcsByDefault()
    {
        string output = Run(Dll("closure_panel")).Output;
        Assert.Contains("entities: 13\n", output);
        Assert.Contains("segment LT_CUT 0 1 154.965 67.000 5.035 67.000\n", output);
        List<double[]> arcs = Numbers(output, "arc");
        Assert.Equal(2, arcs.Count);
        // each arc's ends: one on segment 9, the other on top of segment 33 or 34
        var ends = arcs.SelectMany(a => new[] { a[3], a[4] }.Select(angle => (
            X: Math.Round(a[0] + a[2] * Math.Cos(angle * Math.PI / 180), 3),
            Y: Math.Round(a[1] + a[2] * Math.Sin(angle * Math.PI / 180), 3))));
        // Ends come in print order, Angle0 then Angle1 of each arc. The first arc runs
        // counter-clockwise from (159.5, 48.5) up to (154.965, 67), which is the trimmed end of
        // the top segment.
        Assert.Equal(new[] { (159.5, 48.5), (154.965, 67.0), (5.035, 67.0), (0.5, 48.5) }, ends);
    }

    [Fact]
    public void ClosurePanelFilletsTheCornersBelowTheThreshold()
    {
        string output = Run(Dll("closure_panel"), "r=10").Output;
        Assert.Contains("entities: 13\n", output);
        Assert.Contains("segment LT_CUT 0 1 149.500 67.000 10.500 67.000\n", output);
        Assert.Contains("segment LT_CUT 2 1 0.500 57.000 0.500 48.000\n", output);
        Assert.Contains("segment LT_CUT 2 1 159.500 57.000 159.500 48.000\n", output);
        // Centre (149.5, 57), radius 10, from 0 to 90 degrees, gives ends (159.5, 57) and (149.5,
        // 67). These meet the trimmed side and top segments printed above.
        Assert.Contains("arc LT_CUT 0 1 149.500 57.000 10.000 0.000 90.000\n", output);
        Assert.Contains("arc LT_CUT 0 1 10.500 57.000 10.000 90.000 180.000\n", output);
    }

    [Fact]
    public void Fefco0200DrawsAClosedCutOutline()
    {
        string output = Run(Dll("fefco0200")).Output;
        Assert.Contains("entities: 27\n", output);
        // The loop requires each cut segment's end (fields 2 and 3) to equal the next one's start,
        // with the last wrapping to the first. Together the cut segments form one closed chain in
        // print order.
        List<double[]> cuts = Numbers(output, "segment LT_CUT");
        for (int i = 0; i < cuts.Count; i++)
            Assert.Equal(cuts[i].Skip(2), cuts[(i + 1) % cuts.Count].Take(2));
        // Bounds returns xMin, xMax, yMin, yMax.
        Assert.Equal(new[] { 0.0, 1449, -5, 354 }, Bounds(cuts));
    }

    [Fact]
    public void C1050DrawsLidsAboveAndBelowThePanels()
    {
        string output = Run(Dll("C1050")).Output;
        Assert.Contains("entities: 80\n", output);
        Assert.Empty(Numbers(output, "arc"));
        // lids reach A = 160 beyond the panels' H = 180, tabs only p = 20
        double[] bounds = Bounds(Numbers(output, "segment"));
        Assert.Equal(-241.367, bounds[2]);
        // The expected yMax is 258.633. The precision argument 3 compares both values rounded to
        // three decimals, because the sum of doubles is not exact.
        Assert.Equal(-241.367 + 160 + 180 + 160, bounds[3], 3);
    }

    [Fact]
    public void TransformTurnsAndMovesSegmentsAndArcs()
    {
        string output = Run(Dll("closure_panel"), "--transform", "100", "0", "90").Output;
        // With dx 100, dy 0 and 90 degrees, a point (x, y) maps to (100 - y, x). So this crease
        // comes from (0, 0.5) to (160, 0.5), and the arc below had centre (119.5, 48.5) and angles
        // 0 to 27.549.
        Assert.Contains("segment LT_CREASING 0 1 99.500 0.000 99.500 160.000\n", output);
        Assert.Contains("arc LT_CUT 0 1 51.500 119.500 40.000 90.000 117.549\n", output);
    }

    /// <summary>
    /// xMin, xMax, yMin, yMax of the segments
    /// </summary>
    private static double[] Bounds(List<double[]> segments)
    {
        // Both endpoints of each segment count toward the extent, since the first four numbers are
        // x1, y1, x2, y2.
        var xs = segments.SelectMany(s => new[] { s[0], s[2] });
        var ys = segments.SelectMany(s => new[] { s[1], s[3] });
        return new[] { xs.Min(), xs.Max(), ys.Min(), ys.Max() };
    }
}
