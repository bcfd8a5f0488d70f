<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Versions, two a page</title></head>
<body>
    <form runat="server">
        <telerik:VersionList ID="Versions" runat="server" ItemId="6f1c2b7e-3d4a-4c5b-9e8f-0a1b2c3d4e5f">
            <ListTemplate>
                <asp:GridView ID="Grid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="2">
                    <Columns>
                        <asp:ButtonField CommandName="Delete" Text="Rollback" />
                        <asp:BoundField DataField="Version" HeaderText="Version" />
                    </Columns>
                </asp:GridView>
            </ListTemplate>
        </telerik:VersionList>
    </form>
</body>
</html>
