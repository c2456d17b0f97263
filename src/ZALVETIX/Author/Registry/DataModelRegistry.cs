/*
 * Registers every listed data model type as a singleton in this StructureMap registry, so all
 * parts that resolve EKB, OI, the user, the glossary and the others from the container share one
 * instance each.
 */
namespace ZALVETIX.Author.Registry
{
    using ZALVETIX.Author.DataModel;
    using StructureMap;
    public class DataModelRegistry : Registry
    {
        #region Constructors (1) 

        public DataModelRegistry()
        {
            base.For<EKB>().Singleton();
            base.For<OI>().Singleton();
            base.For<Ricerca>().Singleton();
            base.For<Parametri>().Singleton();
            base.For<ElencoParametri>().Singleton();
            base.For<Gerarchia>().Singleton();
            // The Presets model lives in another namespace, so it is named in full.
            base.For<ZALVETIX.Author.Presets.DataModel.Presets>().Singleton();
            base.For<ZalvetixInfo>().Singleton();
            base.For<Translator>().Singleton();
            base.For<User>().Singleton();
            base.For<Glossary>().Singleton();
            base.For<Map>().Singleton();
        }

        #endregion Constructors 
    }
}
