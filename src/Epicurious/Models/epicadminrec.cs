/*
 * Entity for an admin-entered recipe: one row holds the recipe fields and a single ingredient's
 * name, quantity and unit. A nullable Id links to an epicuser, loaded through the virtual
 * navigation property.
 */
namespace Epicurious.Models
{
    using System;
    
    public partial class epicadminrec
    {
        public int recid { get; set; }
        public Nullable<int> Id { get; set; }
        public string recTitle { get; set; }
        public string recIntroduction { get; set; }
        public Nullable<int> recUnit { get; set; }
        public string recservingQuantity { get; set; }
        public string recactiveTime { get; set; }
        public string rectotaltime { get; set; }
        public string recingredName { get; set; }
        public Nullable<int> recingredQuantity { get; set; }
        public string recingredUnit { get; set; }
    
        public virtual epicuser epicuser { get; set; }
    }
}
