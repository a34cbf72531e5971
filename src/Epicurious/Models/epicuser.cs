/*
 * Holds one user account row: name, login, contact and role fields, plus two navigation
 * collections of related records.
 */
namespace Epicurious.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class epicuser
    {
        /// <summary>
        /// Starting both collections as empty HashSets keeps them non-null on a new instance, so
        /// related records can be added before anything is loaded.
        /// </summary>
        public epicuser()
        {
            this.epicadminrecs = new HashSet<epicadminrec>();
            this.userdatas = new HashSet<userdata>();
        }
    
        public int Id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public Nullable<long> phone { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        /// <summary>
        /// In the tests, role "a" signs in to the admin home and "u" to myprofile, while any other
        /// value sends the user back to login.
        /// </summary>
        public string role { get; set; }
    
        public virtual ICollection<epicadminrec> epicadminrecs { get; set; }
        public virtual ICollection<userdata> userdatas { get; set; }
    }
}
