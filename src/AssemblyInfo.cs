using System.Web.UI;

[assembly: WebResource("Telerik.Versioning.Resources.versioning.js", "text/javascript")]
