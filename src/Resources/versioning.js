// Client script of VersionList: the View links open a version's preview in the popup window.
var sfVersion = null;

var SfVersion = {
    Create: function (previewUrl, itemId) {
        sfVersion = {
            View: function (version, culture) {
                var url = previewUrl + (previewUrl.indexOf("?") < 0 ? "?" : "&") +
                    "sfvrsid=" + encodeURIComponent(itemId) +
                    "&sfvrsver=" + encodeURIComponent(version) +
                    "&sfvrscult=" + encodeURIComponent(culture);
                radopen(url, "versViewWin");
            }
        };
        return sfVersion;
    }
};
