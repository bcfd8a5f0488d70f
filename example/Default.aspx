<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Import Namespace="System.Globalization" %>
<%@ Import Namespace="Telerik.Versioning" %>
<%@ Import Namespace="Telerik.Versioning.WebControls" %>
<script runat="server">
    static readonly Guid ItemId = new Guid("6f1c2b7e-3d4a-4c5b-9e8f-0a1b2c3d4e5f");

    protected void Save_Click(object sender, EventArgs e)
    {
        new VersionManager().CreateItem(ItemId, CultureInfo.InvariantCulture, new IVersionData[] { new VersionData("Content", Text.Text, true) });
        Versions.ItemId = ItemId;
    }

    protected void Versions_AfterRollback(object sender, RollbackEventArgs e)
    {
        Message.Text = "Version " + e.Version + " was restored.";
        Versions.ItemId = ItemId;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Versioning example</title></head>
<body>
    <form runat="server">
        <asp:TextBox ID="Text" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
        <asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_Click" />
        <p><asp:Label ID="Message" runat="server" EnableViewState="false" /></p>
        <telerik:VersionList ID="Versions" runat="server" ItemId="6f1c2b7e-3d4a-4c5b-9e8f-0a1b2c3d4e5f" PreviewUrl="~/Preview.aspx" OnAfterRollback="Versions_AfterRollback" />
    </form>
</body>
</html>
