/*
 * Admin-side MVC actions that check the Ausername and AId session entries, which
 * HomeController.Signin stores for users with role "a". They create, list, edit and delete
 * epicadminrec rows and edit epicuser profiles through one epicuriousdbEntities3 context held by
 * the controller instance. Write actions read form fields from Request by key, parse numeric ones,
 * copy them onto an entity and call SaveChanges before redirecting back to adminIndex. Actions
 * that only return View() render the view that ActionNameFilter resolves from the method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Epicurious.Models;

namespace Epicurious.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// MVC builds a new controller for each request, so this context and the entities it tracks
        /// last only for that request.
        /// </summary>
        epicuriousdbEntities3 db = new epicuriousdbEntities3();
        //
        // GET: /Admin/
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Adminlogin()
        {
            return View();
        }
        public ActionResult AdminIndex(epicuser user)
        {
            // Signin sets both keys together for role "a"; if either is missing, the browser is
            // sent to the Home login action instead of the view.
            if (Session["Ausername"] != null && Session["AId"] != null)
            {
                return View();
            }
            else
            {
                return RedirectToAction("../Home/login");
            }                          
            
        
        }

        public ActionResult Adminadd()
        {
            return View();
        }
        public ActionResult addrecp(string id)
        {
            if (Session["AId"] == null)
            {
                return RedirectToAction("../Home/login");
            }
            epicadminrec e = new epicadminrec();

            string recipetitle = Request["title"];
            string recipit = Request["int"];
            // int.Parse throws ArgumentNullException when the unit field is absent and
            // FormatException when it is not numeric, so the request fails before anything is
            // added.
            int unit = int.Parse(Request["unit"]);
            string servquan = Request["sq"];
            string acttime = Request["ActiveTime"];
            string totaltime = Request["TotalTime"];

            string name = Request["name"];
            int quantity = int.Parse(Request["quant"]);
            string unit2 = Request["unit2"];
            
            

            // Id is not set, so the new row has no link to an epicuser.
            e.recTitle = recipetitle;
            e.recIntroduction = recipit;
            e.recUnit = unit;
            e.recservingQuantity = servquan;
            e.recactiveTime = acttime;
            e.rectotaltime = totaltime;

            e.recingredName = name;
            e.recingredQuantity = quantity;
            e.recingredUnit = unit2;
            


            db.epicadminrecs.Add(e);
            db.SaveChanges();
            // The context is disposed right after saving, so nothing later in this request may use
            // db.
            db.Dispose();
            return RedirectToAction("../Admin/adminIndex");
        }
        public ActionResult AdminChangePass()
        {
            return View();
        }
        public ActionResult Admindel()
        {
            
                return View(db.epicadminrecs.ToList());
            
        }
        public ActionResult DeleteItem(int id)
        {
            if (Session["AId"] == null)
            {
                return RedirectToAction("../Home/login");
            }
            // Find looks up by primary key and returns null when no row matches, in which case
            // Remove receives null.
            var del = db.epicadminrecs.Find(id);
            db.epicadminrecs.Remove(del);
            db.SaveChanges();
            return RedirectToAction("adminIndex");
        }

        public ActionResult Adminupdate(int id)
        {
            
            var update = db.epicadminrecs.Find(id);
            return View(update);
        }


        public ActionResult updateConfirm()
        {
                return View(db.epicadminrecs.ToList());
            
        }

        public ActionResult UpdateRecipe(int id)
        {
            if (Session["AId"] == null)
            {
                return RedirectToAction("../Home/login");
            }
            // Find returns a tracked entity, so assigning its properties below is enough for
            // SaveChanges to write an update; no Add or state change is needed.
            epicadminrec update = db.epicadminrecs.Find(id);

            // These keys differ from addrecp's (recipetitle, recipeUnit, Name, Quantity, ingredU
            // instead of title, unit, name, quant, unit2), so the edit form must post these names.
            string recipetitle = Request["recipetitle"];
            string recipit = Request["int"];
            int unit = int.Parse(Request["recipeUnit"]);
            string servquan = Request["servingQuantity"];
            string acttime = Request["ActiveTime"];
            string totaltime = Request["TotalTime"];

            string name = Request["Name"];
            int quantity = int.Parse(Request["Quantity"]);
            string unit2 = Request["ingredU"];


            update.recTitle = recipetitle;
            update.recIntroduction = recipit;
            update.recUnit = unit;
            update.recservingQuantity = servquan;
            update.recactiveTime = acttime;
            update.rectotaltime = totaltime;

            update.recingredName = name;
            update.recingredQuantity = quantity;
            update.recingredUnit = unit2;
            db.SaveChanges();
            return RedirectToAction("adminIndex");
        }

        public ActionResult Adminsearch()
        {
            return View();
        }
        public ActionResult pages_calendar()
        {
            return View();
        }

        public ActionResult pages_social()
        {
            return View();
        }

        public ActionResult pages_timeline()
        {
            return View();
        }

        public ActionResult UpdateProfileNow2(int id, string firstname, string lastname, string n, string e, string contact, string address, string city)
        {
            // int.Equals(object) is true only when the session holds a boxed int of the same
            // value, so a missing AId or a different id redirects without saving.
            if (!id.Equals(Session["AId"]))
            {
                return RedirectToAction("../../Admin/adminIndex");
            }
            // FirstOrDefault yields null when no user has this id, and the first assignment then
            // throws NullReferenceException.
            var update = db.epicusers.FirstOrDefault(x => x.Id == id);
            update.firstname = firstname;
            update.lastname = lastname;
            update.username = n;
            update.email = e;
            // long.Parse throws on an empty or non-numeric contact, before SaveChanges, so none of
            // these changes are stored.
            update.phone = long.Parse(contact);
            update.address = address;
            update.city = city;
            // The entity is already tracked from the query; marking it Modified makes SaveChanges
            // write every column rather than only the changed ones.
            db.Entry(update).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("../../Admin/adminIndex");
        }

        
        public ActionResult AdminProf(int id)
        {
            if (Session["Ausername"] != null && Session["AId"] != null)
            {
                // When no user has this id, the view receives a null model.
                var edit = db.epicusers.FirstOrDefault(x => x.Id == id);
                return View(edit);
            }
            else
            {
                return RedirectToAction("../../Admin/adminIndex");
            }


            
        }

    }
}
