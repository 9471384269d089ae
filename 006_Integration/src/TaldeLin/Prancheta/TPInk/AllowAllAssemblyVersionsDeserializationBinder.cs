using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace TaldeLin.Prancheta.TPInk
{
    /// <summary>
    /// Binds the types named in saved ink whatever assembly version (or assembly) wrote them: each
    /// assembly is matched by simple name among the loaded ones, and the ink's own assembly stands in
    /// for any that is not loaded, such as another build of the program.
    /// </summary>
    public class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return Type.GetType(typeName + ", " + assemblyName, FindAssembly, null, true);
        }

        static Assembly FindAssembly(AssemblyName name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name)
                ?? typeof(Ink).Assembly;
        }
    }
}
