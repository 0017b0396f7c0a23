// Stand-in for the host program's libraries, which are not to be had: the plug-in interfaces and the parameter stack of Pic.Plugin.
using System;
using System.Collections.Generic;
using System.Drawing;
using Pic.Factory2D;
using Sharp3D.Math.Core;

namespace Pic.Plugin
{
    /// <summary>
    /// What the host offers its plug-ins; they call nothing on it.
    /// </summary>
    public interface IPluginHost
    {
    }

    public interface IPlugin
    {
        string Description { get; }
        string Author { get; }
        string Name { get; }
        string Version { get; }
        string SourceCode { get; }
        bool HasEmbeddedThumbnail { get; }
        Bitmap Thumbnail { get; }
        void Initialize();
        void Dispose();
        IPluginHost Host { get; set; }
    }

    public interface IPluginExt1
    {
        Guid Guid { get; }
        ParameterStack Parameters { get; }
        void CreateFactoryEntities(PicFactory factory, ParameterStack stack, Transform2D transform);
        double ImpositionOffsetX(ParameterStack stack);
        double ImpositionOffsetY(ParameterStack stack);
    }

    public class Parameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public double Value { get; set; }
    }

    public class ParameterStack
    {
        private readonly List<Parameter> parameters = new List<Parameter>();

        public IReadOnlyList<Parameter> Parameters { get { return parameters; } }

        public void AddDoubleParameter(string name, string description, double value, double maxChar)
        {
            parameters.Add(new Parameter { Name = name, Description = description, Value = value });
        }

        public double GetDoubleParameterValue(string name)
        {
            return Find(name).Value;
        }

        public void SetDoubleParameterValue(string name, double value)
        {
            Find(name).Value = value;
        }

        private Parameter Find(string name)
        {
            return parameters.Find(p => p.Name == name) ?? throw new ArgumentException("Unknown parameter: " + name);
        }
    }
}
