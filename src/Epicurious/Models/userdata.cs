/*
 * Entity linking an epicuser through its nullable Id to the epicrecipe rows it owns, with recTotal
 * held as text.
 */
namespace Epicurious.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class userdata
    {
        public userdata()
        {
            // Starting with an empty set means a new instance never has a null epicrecipes
            // collection.
            this.epicrecipes = new HashSet<epicrecipe>();
        }
    
        public int userdataID { get; set; }
        public Nullable<int> Id { get; set; }
        public string recTotal { get; set; }
    
        public virtual ICollection<epicrecipe> epicrecipes { get; set; }
        public virtual epicuser epicuser { get; set; }
    }
}
