// Stand-in for the platform's framework (BrariVan.Framework.Component and BrariVan.Utility.CodeGeneration),
// which can't be had here.
using System;

namespace BrariVan.Framework.Component
{
    public interface IComponent
    {
    }

    public interface IFrameworkComponent
    {
    }

    public enum ComponentInstanceType
    {
        Default,
        Wrapper
    }

    /// <summary>
    /// A component's name and the machine it runs on.
    /// </summary>
    public class InstanceInformation
    {
        public InstanceInformation(string componentName, string machineName)
        {
            ComponentName = componentName;
            MachineName = machineName;
        }

        public string ComponentName { get; private set; }

        public string MachineName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentNameAttribute : Attribute
    {
        public ComponentNameAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentTypeAttribute : Attribute
    {
        public ComponentTypeAttribute(string type)
        {
        }
    }
}

namespace BrariVan.Utility.CodeGeneration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DAOMethodAttribute : Attribute
    {
        public DAOMethodAttribute(string objectName, string daoMethod, string componentMethod)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ComponentMethodTypeAttribute : Attribute
    {
        public ComponentMethodTypeAttribute(string methodType)
        {
        }
    }
}
