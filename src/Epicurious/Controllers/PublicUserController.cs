/*
 * Serves static public pages. Each action returns View() without a model or database access,
 * rendering the view named after its method.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Epicurious.Models;

namespace Epicurious.Controllers
{
    public class PublicUserController : Controller
    {
        //
        // GET: /PublicUser/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Calendar()
        {
            return View();
        }

        public ActionResult Chefs()
        {
            return View();
        }

        public ActionResult Contacts()
        {
            return View();
        }

        public ActionResult Courses()
        {
            return View();
        }

        public ActionResult Recipes()
        {
            return View();
        }

        public ActionResult Videos()
        {
            return View();
        }

    }
}
