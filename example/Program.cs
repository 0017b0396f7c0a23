// Does the host program's part: loads a plug-in from its file and has it draw its blank.
// dotnet run --project example -- PLUGIN.dll [name=value ...] [--transform dx dy angle] [--source]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Pic.Factory2D;
using Pic.Plugin;
using Sharp3D.Math.Core;

/// <summary>
/// Reads plug-in files through Load, prints what each plug-in reports and what it draws, and keeps
/// Main as a thin wrapper so Run can be given any writers.
/// </summary>
public static class Program
{
    /// <summary>
    /// With no arguments it prints the usage and returns 2. Otherwise Run does the work on the
    /// console's writers and returns 0, or 1 on a bad argument.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: PLUGIN.dll [name=value ...] [--transform dx dy angle] [--source]");
            return 2;
        }
        return Run(args, Console.Out, Console.Error);
    }

    /// <summary>
    /// Loads the assembly, creates its public class that implements IPlugin and initializes it
    /// </summary>
    public static IPlugin Load(string path)
    {
        // Interfaces are abstract, so this picks the first exported concrete class assignable to
        // IPlugin. First throws InvalidOperationException when the file has none.
        Type type = Assembly.LoadFrom(path).GetExportedTypes().First(t => typeof(IPlugin).IsAssignableFrom(t) && !t.IsAbstract);
        IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
        // Initialize is called before the plug-in is returned, so callers get it ready to use.
        plugin.Initialize();
        return plugin;
    }

    public static int Run(string[] args, TextWriter output, TextWriter error)
    {
        IPlugin plugin = Load(args[0]);
        try
        {
            // A plug-in without IPluginExt1 throws InvalidCastException here, and the finally
            // block still disposes it.
            IPluginExt1 component = (IPluginExt1)plugin;
            output.WriteLine("Name: " + plugin.Name);
            output.WriteLine("Description: " + plugin.Description);
            output.WriteLine("Author: " + plugin.Author);
            output.WriteLine("Version: " + plugin.Version);
            output.WriteLine("Guid: " + component.Guid);
            output.WriteLine("HasEmbeddedThumbnail: " + plugin.HasEmbeddedThumbnail);

            // The values printed by the loop below come before any name=value argument is applied,
            // because the argument loop runs afterwards.
            ParameterStack stack = component.Parameters;
            foreach (Parameter parameter in stack.Parameters)
                output.WriteLine("parameter " + parameter.Name + " (" + parameter.Description + ") = " + Format(parameter.Value));

            Transform2D transform = Transform2D.Identity;
            bool source = false;
            // Index 0 is the plug-in path. Arguments are taken in order, so a later --transform
            // replaces an earlier one and a later name=value for the same name overwrites.
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--source")
                    source = true;
                else if (args[i] == "--transform")
                {
                    // Skip and Take give fewer than three values when the line ends early, so
                    // "--transform 5 6" gives two and is refused. A word that is not a number
                    // gives NaN.
                    double[] values = args.Skip(i + 1).Take(3).Select(Number).ToArray();
                    if (values.Length < 3 || values.Any(double.IsNaN))
                    {
                        error.WriteLine("error: --transform takes three numbers: dx dy angle");
                        return 1;
                    }
                    // The rotation about the origin is applied first and the translation second.
                    // With "100 0 90", point (1, 0) turns to (0, 1) and then moves to (100, 1).
                    transform = Transform2D.Translation(values[0], values[1]) * Transform2D.Rotation(values[2]);
                    // This steps past the three numbers just used, so they are not read as
                    // name=value pairs.
                    i += 3;
                }
                else
                {
                    // Splitting into at most two parts keeps any further '=' in the value, which
                    // then fails to parse. An argument with no '=' has one part, which gives NaN
                    // and the error.
                    string[] pair = args[i].Split('=', 2);
                    double value = pair.Length == 2 ? Number(pair[1]) : double.NaN;
                    if (double.IsNaN(value))
                    {
                        error.WriteLine("error: " + args[i] + " is not name=number");
                        return 1;
                    }
                    try
                    {
                        // An unknown name makes the stack throw ArgumentException. Returning 1
                        // here comes before CreateFactoryEntities, so nothing is drawn.
                        stack.SetDoubleParameterValue(pair[0], value);
                    }
                    catch (ArgumentException e)
                    {
                        error.WriteLine("error: " + e.Message);
                        return 1;
                    }
                }
            }

            PicFactory factory = new PicFactory();
            component.CreateFactoryEntities(factory, stack, transform);
            foreach (PicEntity entity in factory.Entities)
            {
                // Each entity line starts with its kind, line type, group and layer, so its
                // numbers begin at the fifth space-separated field.
                string common = entity.LineType + " " + entity.Group + " " + entity.Layer + " ";
                // Entities that are neither segments nor arcs are not printed, but they still
                // count in the total below.
                if (entity is PicSegment s)
                    output.WriteLine("segment " + common + Format(s.X1, s.Y1, s.X2, s.Y2));
                else if (entity is PicArc a)
                    output.WriteLine("arc " + common + Format(a.XCenter, a.YCenter, a.Radius, a.Angle0, a.Angle1));
            }
            output.WriteLine("entities: " + factory.Entities.Count);
            output.WriteLine("ImpositionOffsetX: " + Format(component.ImpositionOffsetX(stack)));
            output.WriteLine("ImpositionOffsetY: " + Format(component.ImpositionOffsetY(stack)));
            if (source)
                output.Write(plugin.SourceCode);
            return 0;
        }
        finally
        {
            // This runs on every return from the try block, including the error returns of 1.
            plugin.Dispose();
        }
    }

    /// <summary>
    /// The number in the invariant culture, or NaN when it is none
    /// </summary>
    private static double Number(string text)
    {
        // Float allows a sign, a decimal point, an exponent and surrounding white space, but no
        // thousands separators, so "1e2" gives 100. The text "NaN" also parses to NaN and is
        // refused like a non-number.
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : double.NaN;
    }

    /// <summary>
    /// Numbers with 3 decimals in the invariant culture, with no "-0.000"
    /// </summary>
    private static string Format(params double[] values)
    {
        // Math.Round rounds halves to even by default. Adding 0.0 turns a negative zero into
        // positive zero, so -0.0004 rounds to -0 and prints as "0.000".
        return string.Join(" ", values.Select(v => (Math.Round(v, 3) + 0.0).ToString("0.000", CultureInfo.InvariantCulture)));
    }
}
