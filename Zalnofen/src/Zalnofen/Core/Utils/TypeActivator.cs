using System;
using System.Reflection;

namespace Zalnofen.Core.Utils
{
    public static class TypeActivator
    {
        /// <summary>
        /// Makes an instance of the class named className (its name or full name) in the assembly
        /// at assemblyPath, or in this assembly when the path is empty. Returns null when the
        /// assembly or the class can't be had, or the class is no T.
        /// </summary>
        public static T Activate<T>(string assemblyPath, string className) where T : class
        {
            try
            {
                Assembly assembly = string.IsNullOrEmpty(assemblyPath) ? Assembly.GetExecutingAssembly() : Assembly.LoadFrom(assemblyPath);
                foreach (Type type in assembly.GetTypes())
                {
                    if ((type.Name == className || type.FullName == className) && typeof(T).IsAssignableFrom(type) && !type.IsAbstract)
                        return (T)Activator.CreateInstance(type);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
