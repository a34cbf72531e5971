/*
 * Entity for a user recipe, written by HomeController: recipe fields plus one ingredient's name,
 * quantity and unit. A nullable userdataID links to a userdata row, reachable through the virtual
 * userdata property.
 */
namespace Epicurious.Models
{
    using System;
    
    public partial class epicrecipe
    {
        public int recipeid { get; set; }
        public Nullable<int> userdataID { get; set; }
        public string recipeTitle { get; set; }
        public string Introduction { get; set; }
        public Nullable<int> recipeUnit { get; set; }
        public string servingQuantity { get; set; }
        public string activeTime { get; set; }
        public string totaltime { get; set; }
        public string ingredName { get; set; }
        public Nullable<int> ingredQuantity { get; set; }
        public string ingredUnit { get; set; }
    
        public virtual userdata userdata { get; set; }
    }
}
