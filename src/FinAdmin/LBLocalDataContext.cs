/*
 * A LINQ to SQL context over the connection named LBLocalConnectionString, with one attribute
 * mapping source shared by all instances.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using FinDataLib;

namespace FinAdmin
{
    public partial class LBLocalDataContext : DataContext
    {
        private static MappingSource mappingSource = new AttributeMappingSource();

        public LBLocalDataContext() : base(clsConnection.Create("LBLocalConnectionString"), mappingSource)
        {
        }
    }
}
