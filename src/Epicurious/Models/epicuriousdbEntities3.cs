/*
 * Database-first Entity Framework context exposing the four sets the controllers query. The model
 * comes from the mapping metadata named by the epicuriousdbEntities3 connection string.
 */
namespace Epicurious.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class epicuriousdbEntities3 : DbContext
    {
        public epicuriousdbEntities3()
            : base("name=epicuriousdbEntities3")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First from building a model from the classes; this runs
            // only if the connection string carries no model metadata.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<epicadminrec> epicadminrecs { get; set; }
        public DbSet<epicrecipe> epicrecipes { get; set; }
        public DbSet<epicuser> epicusers { get; set; }
        public DbSet<userdata> userdatas { get; set; }
    }
}
