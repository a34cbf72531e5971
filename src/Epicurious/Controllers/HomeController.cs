/*
 * User-facing MVC actions built around the session. Signin matches posted credentials against
 * epicusers and, depending on the stored role, writes either the U or the A pair of session keys
 * that these actions and AdminController test. Signupp creates accounts, the recipe actions add,
 * list, edit and delete epicrecipe rows, and UpdateProfileNow edits the signed-in user's own
 * epicuser row. Write actions copy request values onto an entity and call SaveChanges on the
 * per-controller epicuriousdbEntities3 before redirecting. Logout clears only the U keys.
 */
using Epicurious.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Epicurious.Controllers
{
    public class HomeController : Controller
    {
        epicuriousdbEntities3 db = new epicuriousdbEntities3();
        //
        // GET: /Home/
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult Signin()
        {
            string name = Request["uname"];
            string pass = Request["pwd"];

            // Both conditions are translated to a database query comparing username and the stored
            // password column; FirstOrDefault returns the first matching user or null.
            var log = db.epicusers.FirstOrDefault(x => x.username == name && x.password == pass);

            
            if (log != null)
            {
                // Role "u" fills Uusername and UId, and role "a" fills Ausername and AId; any
                // other role, like a failed match, returns to login with no session keys set.
                if (log.role == "u")
                {
                    Session["Uusername"] = log.username;
                    // UpdateProfileNow later compares this stored value with its int id parameter
                    // through Equals, which matches only a boxed int of the same value.
                    Session["UId"] = log.Id;
                    return RedirectToAction("../Home/myprofile");
                   
                }

                else if (log.role == "a")
                {
                    Session["Ausername"] = log.username;
                    Session["AId"] = log.Id;
                    return RedirectToAction("../admin/adminIndex");

                }
                    else
                    {
                        return RedirectToAction("../Home/login");
                    }
            }

            else
            {
                return RedirectToAction("../Home/login");
            }
            
        }
        public ActionResult Signup()
        {
            return View();
        }
        public ActionResult Signupp()
        {
            string firstname = Request["fname"];
            string lastname = Request["lname"];
            string username = Request["uname"];
            string password = Request["pwd"];
            string email = Request["email"];
            // long.Parse throws when contact is empty or non-numeric, so the account is not
            // created.
            long phone = long.Parse(Request["contact"]);
            string address = Request["address"];
            string city = Request["city"];
            // The posted role is stored as is and later decides in Signin which session keys are
            // written.
            string role = Request["role"];
            


            epicuser e = new epicuser();
            e.firstname = firstname;
            e.lastname = lastname;
            e.username = username;
            e.password = password;
            e.email = email;
            e.phone = phone;
            e.address = address;
            e.city = city;
            e.role = role;

            db.epicusers.Add(e);
            db.SaveChanges();
            // Disposing ends the context, so db must not be used again in this request.
            db.Dispose();
            return RedirectToAction("../Home/myprofile");
        }
        
        public ActionResult Addrecipe()
        {
            return View();
        }

        public ActionResult addrecp(string id)
        {
            if (Session["UId"] == null)
            {
                return RedirectToAction("../Home/login");
            }
            epicrecipe e = new epicrecipe();

            string recipetitle = Request["recipetitle"];
            string recipit = Request["int"];
            // A missing recipeUnit or Quantity throws ArgumentNullException and a non-numeric one
            // throws FormatException, both before the row is added.
            int unit = int.Parse(Request["recipeUnit"]);
            string servquan = Request["servingQuantity"];
            string acttime = Request["ActiveTime"];
            string totaltime = Request["TotalTime"];

            string name = Request["Name"];
            int quantity = int.Parse(Request["Quantity"]);
            string unit2 = Request["ingredU"];
            
            

            // userdataID is never set, so the new recipe has no userdata link.
            e.recipeTitle = recipetitle;
            e.Introduction = recipit;
            e.recipeUnit = unit;
            e.servingQuantity = servquan;
            e.activeTime = acttime;
            e.totaltime = totaltime;

            e.ingredName = name;
            e.ingredQuantity = quantity;
            e.ingredUnit = unit2;
            


            db.epicrecipes.Add(e);
            db.SaveChanges();
            db.Dispose();
            return RedirectToAction("../Home/myprofile");
        }

        public ActionResult Settings()
        {
            return View();
        }

        public ActionResult Changepassword()
        {
            return View();
        }

        public ActionResult Myprofile()
        {
            
            return View();
        }

        public ActionResult Myrecipe()
        {
            
                // The whole table is passed to the view, not only the signed-in user's recipes.
                return View(db.epicrecipes.ToList());
            
        }

        public ActionResult Review()
        {
            return View();
        }

        public ActionResult Forgotpass()
        {
            return View();
        }

        public ActionResult generalinfo(int id)
        {
            // Both user keys must be present; otherwise the browser goes back to myprofile without
            // the lookup.
            if (Session["Uusername"] != null && Session["UId"] != null)
            {
                var edit = db.epicusers.FirstOrDefault(x => x.Id == id);
                return View(edit);
            }
            else
            {
                return RedirectToAction("../../Home/myprofile");
            }
            
        }

       

        public ActionResult UpdateProfileNow(int id, string firstname, string lastname, string n, string e, string contact, string address, string city)
        {
                // The posted id must equal the boxed int that Signin stored in UId; a missing
                // session or a different id redirects before any change.
                if (!id.Equals(Session["UId"]))
                {
                    return RedirectToAction("../Home/myprofile");
                }
                // FirstOrDefault returns null for an unknown id, and the assignments below would
                // then throw NullReferenceException.
                var update = db.epicusers.FirstOrDefault(x => x.Id == id);
                update.firstname = firstname;
                update.lastname = lastname;
                update.username = n;
                update.email = e;
                update.phone = long.Parse(contact);
                update.address = address;
                update.city = city;
                // The entity is already tracked; marking it Modified makes SaveChanges write every
                // column.
                db.Entry(update).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("../Home/myprofile");

        }

        public ActionResult Delrecipe()
        {
            
                return View(db.epicrecipes.ToList());
            
        }

        public ActionResult deleterecipe(int id)
        {
            if (Session["UId"] == null)
            {
                return RedirectToAction("../Home/login");
            }
            // Find returns null when no recipe has this key, and Remove then receives null.
            var del = db.epicrecipes.Find(id);
            db.epicrecipes.Remove(del);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult Updaterecipe(int id)
        {
            
                var update = db.epicrecipes.Find(id);
                return View(update);
            
        }

        public ActionResult updateConfirm()
        {
            
                return View(db.epicrecipes.ToList());
            
        }

        public ActionResult UpdateRecipeNow(int id)
        {
                if (Session["UId"] == null)
                {
                    return RedirectToAction("../Home/login");
                }
                // Find returns a tracked entity, so assigning its properties is enough for
                // SaveChanges to store the edit.
                epicrecipe update = db.epicrecipes.Find(id);

                // These keys match the ones addrecp reads, so the add and edit forms can share
                // field names.
                string recipetitle = Request["recipetitle"];
                string recipit = Request["int"];
                int unit = int.Parse(Request["recipeUnit"]);
                string servquan = Request["servingQuantity"];
                string acttime = Request["ActiveTime"];
                string totaltime = Request["TotalTime"];

                string name = Request["Name"];
                int quantity = int.Parse(Request["Quantity"]);
                string unit2 = Request["ingredU"];


                update.recipeTitle = recipetitle;
                update.Introduction = recipit;
                update.recipeUnit = unit;
                update.servingQuantity = servquan;
                update.activeTime = acttime;
                update.totaltime = totaltime;

                update.ingredName = name;
                update.ingredQuantity = quantity;
                update.ingredUnit = unit2;
                db.SaveChanges();
                return RedirectToAction("../Home/myprofile");
            
        }

        public ActionResult Logout()
        {
            // Only the user keys are cleared; Ausername and AId from an admin sign-in stay in the
            // session.
            Session["Uusername"] = null;
            Session["UId"] = null;
            return RedirectToAction("index");
        }

        public ActionResult View1()
        {
            return View();
        }

    }
}
