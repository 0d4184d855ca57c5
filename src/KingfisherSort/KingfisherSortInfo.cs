namespace KingfisherSort
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Grasshopper;
    using Grasshopper.Kernel;

    /// <summary>
    /// Library metadata that Grasshopper shows for this assembly.
    /// </summary>
    public class KingfisherSortInfo : GH_AssemblyInfo
    {

        public override string Name
        {
            get
            {
                return "Kingfisher Components";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                //Return a 24x24 pixel bitmap to represent this GHA library.
                Bitmap icons;
                // The icon is the first embedded resource whose name contains "kingfisher"; with
                // none, Find returns null and the stream lookup fails.
                List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                Stream icon = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("kingfisher")));
                icons = new Bitmap(icon);
                return icons;
            }
        }
        public override string Description
        {
            get
            {
                //Return a short string describing the purpose of this GHA library.
                return "";
            }
        }
        public override Guid Id
        {
            get
            {
                return new Guid("82ea53fa-1d68-4048-8fc6-c386b8f3af26");
            }
        }

        public override string AuthorName
        {
            get
            {
                //Return a string identifying you or your company.
                return "Alex Example and Sam Sample";
            }
        }
        public override string AuthorContact
        {
            get
            {
                //Return a string representing your preferred contact details.
                return "";
            }
        }
    }
}
