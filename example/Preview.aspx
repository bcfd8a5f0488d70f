<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Version preview</title></head>
<body>
    <form runat="server">
        <telerik:VersionView ID="View" runat="server" />
    </form>
</body>
</html>
