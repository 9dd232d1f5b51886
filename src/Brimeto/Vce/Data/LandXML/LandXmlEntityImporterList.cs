namespace Brimeto.Vce.Data.LandXML
{
    using System;
    using System.Collections;

    /// <summary>
    /// List of entity importers
    /// </summary>
    public class LandXmlEntityImporterList : ArrayList
    {
        /// <summary>
        /// Add a new entity importer in the list
        /// </summary>
        /// <param name="entityImporter">Entity importer to add</param>
        /// <returns>Index at which the new object has been set</returns>
        public override int Add(object entityImporter)
        {
            if (!(entityImporter is ILandXmlEntityImporter))
            {
                throw new ArgumentException("The object must be a ILandXmlEntityImporter");
            }

            // A duplicate is judged by exact runtime type, not by instance. A second instance of
            // the same class is rejected, but a subclass of a listed importer is accepted.
            Type t = entityImporter.GetType();
            foreach (object o in this)
            {
                if (o.GetType() == t)
                {
                    throw new ArgumentException("This entity importer is already used");
                }
            }

            return base.Add(entityImporter);
        }

        /// <summary>
        /// Add a new entity importer in the list
        /// </summary>
        /// <param name="entityImporterType"> Entity importer type to add</param>
        /// <returns>Index at which the new object has been set</returns>
        public int Add(Type entityImporterType)
        {
            // The type needs a public parameterless constructor. A type that is not an
            // ILandXmlEntityImporter returns -1 here rather than raising ArgumentException.
            ILandXmlEntityImporter importer = entityImporterType.GetConstructor(System.Type.EmptyTypes).Invoke(null) as ILandXmlEntityImporter;
            if (importer != null)
            {
                return this.Add(importer);
            }

            return -1;
        }
    }
}
