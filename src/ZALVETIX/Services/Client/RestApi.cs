/*
 * Builds and sends HTTP requests to the server's REST API with RestSharp, with one public method
 * per server operation, grouped by area. Each public method passes a route, an HTTP verb, an
 * Accept MIME type and name/value pairs to NewRequest. It may then attach an XML body, a file or a
 * response stream before handing the request to Execute, which blocks and returns the response, or
 * to ExecuteAsync, which delivers it to the caller's callback. A new RestClient is built for every
 * call from the shared settings object, so the base address, Mandante and credentials are read at
 * send time.
 */
using System;
using System.IO;
using RestSharp;
using RestSharp.Authenticators;
using ZALRANEX.Plugin;

namespace ZALVETIX.Services.Client
{
    /// <summary>
    /// The server's REST API under IZalvetixSettings.GetServerRestAPIBase(): one request per
    /// method, on the route "area/method". Every request sends the configured Mandante; null
    /// arguments are left out; the answer is asked for in the given MIME type (XML when none).
    /// </summary>
    public class RestApi
    {
        /// <summary>
        /// Accept value used when a caller passes no mime; a few methods put text/plain or a fixed
        /// type in its place before it can apply.
        /// </summary>
        private const string DEFAULT_MIME = "application/xml";

        /// <summary>
        /// Sole source of the base address, the Mandante value and the credentials. It is stored
        /// without a null check, so a null here first fails when a request is built.
        /// </summary>
        private readonly IZalvetixSettings _settings;

        public RestApi(IZalvetixSettings settings)
        {
            _settings = settings;
        }

        #region pallet
        /// <summary>
        /// Asynchronous only. offset and limit are plain ints, so they are always sent, while each
        /// nullable filter left null is dropped from the query. Bools go out in lowercase, so
        /// exactMatch: true gives exactMatch=true.
        /// </summary>
        public void SearchPallet(Action<IRestResponse> callback, string code, int offset, int limit, string type = null,
            bool? exactMatch = null, string sv = null, string sl = null, string date_modified_after = null, string date_modified_before = null,
            bool? typeStartWith = null, bool? typeEndWith = null, bool? typeExactMatch = null, bool? startPalletCode = null, bool? endPalletCode = null,
            string mime = null)
        {
            ExecuteAsync(NewRequest("pallet/search", Method.GET, mime, "code", code, "offset", offset, "limit", limit, "type", type,
                "exactMatch", exactMatch, "sv", sv, "sl", sl, "date_modified_after", date_modified_after, "date_modified_before", date_modified_before,
                "typeStartWith", typeStartWith, "typeEndWith", typeEndWith, "typeExactMatch", typeExactMatch,
                "startPalletCode", startPalletCode, "endPalletCode", endPalletCode), callback);
        }

        /// <summary>
        /// Blocking variant. It shares PalletDetailRequest with the callback overload below, so
        /// both send exactly the same query.
        /// </summary>
        public IRestResponse GetPalletDetail(string code, bool? ignoreFilters = null, string context = null, string toLang = null,
            bool? withUnits = null, bool calculateSmartObjects = false, string mime = null)
        {
            return Execute(PalletDetailRequest(code, ignoreFilters, context, toLang, withUnits, calculateSmartObjects, mime));
        }

        public void GetPalletDetail(Action<IRestResponse> callback, string code, bool? ignoreFilters = null, string context = null, string toLang = null,
            bool? withUnits = null, bool calculateSmartObjects = false, string mime = null)
        {
            ExecuteAsync(PalletDetailRequest(code, ignoreFilters, context, toLang, withUnits, calculateSmartObjects, mime), callback);
        }

        /// <summary>
        /// calculateSmartObjects is a plain bool, so it is always sent, as
        /// calculateSmartObjects=false by default, unlike the nullable flags, which are omitted
        /// when null.
        /// </summary>
        private IRestRequest PalletDetailRequest(string code, bool? ignoreFilters, string context, string toLang,
            bool? withUnits, bool calculateSmartObjects, string mime)
        {
            return NewRequest("pallet/detail", Method.GET, mime, "code", code, "ignoreFilters", ignoreFilters, "context", context,
                "toLang", toLang, "withUnits", withUnits, "calculateSmartObjects", calculateSmartObjects);
        }

        /// <summary>
        /// The body string goes out as application/xml through WithBody, whatever mime is; mime
        /// only sets the Accept header for the answer.
        /// </summary>
        public void UpdatePallet(Action<IRestResponse> callback, string body, string mime = null)
        {
            ExecuteAsync(WithBody(NewRequest("pallet/update", Method.POST, mime), body), callback);
        }

        /// <summary>
        /// Blocking call to the separate tryUpdate route, with the same kind of XML body as
        /// UpdatePallet.
        /// </summary>
        public IRestResponse TryUpdatePallet(string body, string mime = null)
        {
            return Execute(WithBody(NewRequest("pallet/tryUpdate", Method.POST, mime), body));
        }

        public void UpdateHistoryPallet(Action<IRestResponse> callback, string body, string mime = null)
        {
            ExecuteAsync(WithBody(NewRequest("pallet/updateHistory", Method.POST, mime), body), callback);
        }

        /// <summary>
        /// digits is always sent; code is dropped when null.
        /// </summary>
        public void GetNextPalletCode(Action<IRestResponse> callback, string code, int digits, string mime = null)
        {
            ExecuteAsync(NewRequest("pallet/nextCode", Method.GET, mime, "code", code, "digits", digits), callback);
        }
        #endregion

        #region unit
        public void SearchUnit(Action<IRestResponse> callback, string code, int offset, int limit, string type = null,
            bool? exactMatch = null, string sv = null, string sl = null, string date_modified_after = null, string date_modified_before = null,
            string pallet = null, bool? typeStartWith = null, bool? typeEndWith = null, bool? typeExactMatch = null, string mime = null)
        {
            ExecuteAsync(NewRequest("unit/search", Method.GET, mime, "code", code, "offset", offset, "limit", limit, "type", type,
                "exactMatch", exactMatch, "sv", sv, "sl", sl, "date_modified_after", date_modified_after, "date_modified_before", date_modified_before,
                "pallet", pallet, "typeStartWith", typeStartWith, "typeEndWith", typeEndWith, "typeExactMatch", typeExactMatch), callback);
        }

        /// <summary>
        /// The blocking and callback overloads of unit/update each build their request separately,
        /// so a change to one must be copied to the other.
        /// </summary>
        public IRestResponse UpdateUnit(string body, string mime = null)
        {
            return Execute(WithBody(NewRequest("unit/update", Method.POST, mime), body));
        }

        public void UpdateUnit(Action<IRestResponse> callback, string body, string mime = null)
        {
            ExecuteAsync(WithBody(NewRequest("unit/update", Method.POST, mime), body), callback);
        }

        public IRestResponse TryUpdateUnit(string body, string mime = null)
        {
            return Execute(WithBody(NewRequest("unit/tryUpdate", Method.POST, mime), body));
        }

        public void UpdateHistoryUnit(Action<IRestResponse> callback, string body, string mime = null)
        {
            ExecuteAsync(WithBody(NewRequest("unit/updateHistory", Method.POST, mime), body), callback);
        }

        /// <summary>
        /// version_history is an int and always sent; version is dropped when null.
        /// </summary>
        public IRestResponse GetUnitHistory(string code, string version, int version_history, string mime = null)
        {
            return Execute(NewRequest("unit/history", Method.GET, mime, "code", code, "version", version, "version_history", version_history));
        }

        public void GetUnitHistory(Action<IRestResponse> callback, string code, string version, int version_history, string mime = null)
        {
            ExecuteAsync(NewRequest("unit/history", Method.GET, mime, "code", code, "version", version, "version_history", version_history), callback);
        }

        /// <summary>
        /// Sets the Accept header to text/plain instead of XML when mime is null; the callback
        /// overload below applies the same default.
        /// </summary>
        public IRestResponse GetUnitHistoryCount(string code, string mime = null)
        {
            return Execute(NewRequest("unit/historyCount", Method.GET, mime ?? "text/plain", "code", code));
        }

        public void GetUnitHistoryCount(Action<IRestResponse> callback, string code, string mime = null)
        {
            ExecuteAsync(NewRequest("unit/historyCount", Method.GET, mime ?? "text/plain", "code", code), callback);
        }

        /// <summary>
        /// Sends only the code to the unit/whereUsed route.
        /// </summary>
        public void GetRiferimentiEkb(Action<IRestResponse> callback, string code, string mime = null)
        {
            ExecuteAsync(NewRequest("unit/whereUsed", Method.GET, mime, "code", code), callback);
        }
        #endregion

        #region map
        public void GetMapKeys(Action<IRestResponse> callback, string mime = null)
        {
            ExecuteAsync(NewRequest("map/keys", Method.GET, mime), callback);
        }

        public void GetMapItems(Action<IRestResponse> callback, string mime = null)
        {
            ExecuteAsync(NewRequest("map/items", Method.GET, mime), callback);
        }
        #endregion

        #region log
        /// <summary>
        /// Every filter is optional. limit and offset are nullable here, so unlike in the search
        /// methods, paging is left out entirely when not given.
        /// </summary>
        public void GetLog(Action<IRestResponse> callback, string code = null, string action = null, string table = null, string user = null,
            int? limit = null, int? offset = null, string mime = null)
        {
            ExecuteAsync(NewRequest("log/get", Method.GET, mime, "code", code, "action", action, "table", table, "user", user,
                "limit", limit, "offset", offset), callback);
        }

        /// <summary>
        /// Although this is a POST, all four values travel as query parameters, because NewRequest
        /// adds every pair with AddQueryParameter; no body is attached.
        /// </summary>
        public void SaveLog(Action<IRestResponse> callback, string table, string code, string user, string action, string mime = null)
        {
            ExecuteAsync(NewRequest("log/save", Method.POST, mime, "table", table, "code", code, "user", user, "action", action), callback);
        }
        #endregion

        #region files
        /// <summary>
        /// The file methods fix the Accept type to JSON, or to a binary type for downloads, and
        /// take no mime argument. A null path leaves that parameter out of the query.
        /// </summary>
        public void GetFiles(Action<IRestResponse> callback, string path = null)
        {
            ExecuteAsync(NewRequest("files/list", Method.GET, "application/json", "path", path), callback);
        }

        public void SearchFile(Action<IRestResponse> callback, string text, bool byDescription = false)
        {
            // byDescription picks the query parameter name: SearchFile(cb, "abc", true) sends
            // description=abc, while the default sends name=abc.
            ExecuteAsync(NewRequest("files/search", Method.GET, "application/json", byDescription ? "description" : "name", text), callback);
        }

        public void GetFilePaths(Action<IRestResponse> callback, string path = null)
        {
            ExecuteAsync(NewRequest("files/paths", Method.GET, "application/json", "path", path), callback);
        }

        /// <summary>
        /// The response body is copied into writer through ToStream. The caller owns the stream and
        /// must keep it open and writable while the request is in flight.
        /// </summary>
        public void GetFile(Action<IRestResponse> callback, string param, Stream writer)
        {
            ExecuteAsync(ToStream(NewRequest("files/file", Method.GET, "application/octet-stream", "param", param), writer), callback);
        }

        public void GetFileZip(Action<IRestResponse> callback, string param, Stream writer)
        {
            ExecuteAsync(ToStream(NewRequest("files/zip", Method.GET, "application/zip", "param", param), writer), callback);
        }

        /// <summary>
        /// Path and description go in the query string. The bytes are attached as a multipart part
        /// named file, with the given file name and MIME type.
        /// </summary>
        public void AddFile(Action<IRestResponse> callback, string fileName, string fileMimeType, byte[] fileBytes, string filePath = null, string fileDescription = null)
        {
            var request = NewRequest("files/add", Method.POST, "application/json", "path", filePath, "description", fileDescription);
            request.AddFile("file", fileBytes, fileName, fileMimeType);
            ExecuteAsync(request, callback);
        }

        public void EditFile(Action<IRestResponse> callback, string id, string fileName = null, string fileDescription = null, string fileMimeType = null,
            string filePath = null, byte[] fileBytes = null)
        {
            var request = NewRequest("files/edit", Method.POST, "application/json", "id", id, "name", fileName, "description", fileDescription,
                "mime_type", fileMimeType, "path", filePath);
            // The file part is added only when bytes are given, so metadata can be edited on its
            // own. The part's name falls back to id when fileName is null.
            if (fileBytes != null)
            {
                request.AddFile("file", fileBytes, fileName ?? id, fileMimeType);
            }
            ExecuteAsync(request, callback);
        }

        /// <summary>
        /// isFolder is a plain bool, so it is always sent as true or false.
        /// </summary>
        public void DeleteFile(Action<IRestResponse> callback, string param, bool isFolder)
        {
            ExecuteAsync(NewRequest("files/delete", Method.POST, "application/json", "param", param, "isFolder", isFolder), callback);
        }

        /// <summary>
        /// Sends the hash and the optional param to files/md5; file_sha1 below differs only in its
        /// route.
        /// </summary>
        public void file_md5(Action<IRestResponse> callback, string hash, string param = null)
        {
            ExecuteAsync(NewRequest("files/md5", Method.GET, "application/json", "hash", hash, "param", param), callback);
        }

        public void file_sha1(Action<IRestResponse> callback, string hash, string param = null)
        {
            ExecuteAsync(NewRequest("files/sha1", Method.GET, "application/json", "hash", hash, "param", param), callback);
        }
        #endregion

        #region other
        /// <summary>
        /// Blocking call that, like the unit history count, uses text/plain as its Accept type when
        /// mime is null.
        /// </summary>
        public IRestResponse GetTranslation(string text, string context, string sourceLang, string targetLang, string mime = null)
        {
            return Execute(NewRequest("translation/get", Method.GET, mime ?? "text/plain", "text", text, "context", context,
                "sourceLang", sourceLang, "targetLang", targetLang));
        }

        /// <summary>
        /// The three values are added as GetOrPost parameters, which RestSharp sends as form fields
        /// in the POST body rather than in the URL. Mandante still goes in the query string.
        /// </summary>
        public void ChangePassword(Action<IRestResponse> callback, string user, string oldPassword, string newPassword)
        {
            var request = NewRequest("user/changePassword", Method.POST, "text/plain");
            request.AddParameter("user", user, ParameterType.GetOrPost);
            request.AddParameter("oldPassword", oldPassword, ParameterType.GetOrPost);
            request.AddParameter("newPassword", newPassword, ParameterType.GetOrPost);
            ExecuteAsync(request, callback);
        }

        /// <summary>
        /// Both codes are sent as query parameters on a POST that asks for a text/plain answer.
        /// </summary>
        public void GenerateRuWb(Action<IRestResponse> callback, string ekbCode, string oiId)
        {
            ExecuteAsync(NewRequest("glossary/generateRuWb", Method.POST, "text/plain", "ekbCode", ekbCode, "oiId", oiId), callback);
        }
        #endregion

        #region internal
        /// <summary>
        /// Reads nameValues as alternating name and value pairs, and each name must be a string or
        /// the cast throws. Null values are skipped, bools become lowercase true/false, and
        /// anything else uses ToString. For example, ("code", "A1", "type", null, "limit", 50) adds
        /// code=A1 and limit=50 after mandante.
        /// </summary>
        private IRestRequest NewRequest(string route, Method method, string mime, params object[] nameValues)
        {
            var request = new RestRequest(route, method);
            request.AddHeader("Accept", mime ?? DEFAULT_MIME);
            // Every request carries the Mandante setting as a query parameter, added before any
            // caller pair, on GETs and POSTs alike.
            request.AddQueryParameter("mandante", _settings["Mandante"]);
            // The condition i + 1 < Length stops before a trailing name with no value, so with an
            // odd count the last name is ignored.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                object value = nameValues[i + 1];
                if (value == null) continue;
                // Bools are formatted explicitly because bool.ToString gives True/False.
                request.AddQueryParameter((string)nameValues[i], value is bool ? ((bool)value ? "true" : "false") : value.ToString());
            }
            return request;
        }

        private static IRestRequest WithBody(IRestRequest request, string body)
        {
            // The content type is fixed to application/xml regardless of the mime argument, which
            // only governs the Accept header.
            request.AddParameter("application/xml", body, ParameterType.RequestBody);
            return request;
        }

        private static IRestRequest ToStream(IRestRequest request, Stream writer)
        {
            // RestSharp hands the raw response stream to this writer, so the body lands in the
            // caller's stream rather than in the response content.
            request.ResponseWriter = stream => stream.CopyTo(writer);
            return request;
        }

        /// <summary>
        /// A new client is built for each request, so the current settings apply and no client is
        /// shared between calls.
        /// </summary>
        private IRestClient NewClient()
        {
            var client = new RestClient(_settings.GetServerRestAPIBase());
            // Basic authentication is attached only when UseAuthorization is set. The user name
            // comes from the Username property and the password from the settings key password.
            if (_settings.UseAuthorization)
            {
                client.Authenticator = new HttpBasicAuthenticator(_settings.Username, _settings["password"]);
            }
            return client;
        }

        private IRestResponse Execute(IRestRequest request)
        {
            return NewClient().Execute(request);
        }

        private void ExecuteAsync(IRestRequest request, Action<IRestResponse> callback)
        {
            // The callback is wrapped in a lambda to fit RestSharp's asynchronous overload. This
            // method returns before the response arrives, and RestSharp decides which thread runs
            // the callback.
            NewClient().ExecuteAsync(request, response => callback(response));
        }
        #endregion
    }
}
