/*
 * Serves a browser configuration page and its JSON API from a Crestron CWS server. Reads and edits
 * pass through to an IWebConfigListener, and a user list is kept in an auth.json file. The
 * constructor settles the URL root and, for a premium listener, loads or seeds the user list;
 * Configure must then be called to create the server and register the routes. Every request lands
 * in server_ReceivedRequestEvent, which normalises the path, streams embedded page files for plain
 * GETs, answers data and save GETs with a JSON envelope, and dispatches POSTs by keywords found in
 * the path. The held user list (authUsers) is shared between the constructor, the access and users
 * routes, and the file helpers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Crestron.SimplSharp;                          				//                              For Basic SIMPL# Classes
using Crestron.SimplSharp.Reflection;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.WebScripting;
using AlvaTia.Data;
using AlvaTia.Json;
using ZENLETIX.SimplSharp.Library.IO.Common;
using ZENLETIX.SimplSharp.Library.File.Utilities;
using Newtonsoft.Json;

namespace PelraRio
{
    /// <summary>
    /// Web Config (C# Project)
    /// </summary>
    public class WebConfig : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebConfig" /> class.
        /// </summary>
        /// <param name="listener">The listener.</param>
        /// <param name="root">The root.</param>
        public WebConfig(IWebConfigListener listener, string root)
        {
            // The listener may be null; later calls into it are guarded, so without one the data
            // route returns a null payload and the update and submit routes change nothing.
            this.listener = listener;

            // A null or empty root falls back to "zenletix"; with that value, Configure serves
            // under /zenletix and the request handler strips "/cws/zenletix/" from incoming paths.
            if (string.IsNullOrEmpty(root)) this.root = "zenletix";
            else this.root = root;

            // The user list is loaded or seeded only for a premium listener, and only here;
            // otherwise authUsers stays null until a users POST replaces it, and the access route
            // answers every login with "User does not exist!".
            if (listener != null && listener.IsPremium())
            {
                authUsers = GetAuthFile();

                // GetAuthFile returns null both when the file is missing and when it cannot be
                // read or parsed, so either case reseeds a one-entry list and overwrites the file.
                if (authUsers == null)
                {
                    authUsers = new AuthUsers();

                    authUsers.entries.Add(new AuthUser("Administrator", ObfuscatePassword("CHANGE_ME_DEFAULT_PASSWORD"), true));

                    WriteToAuthFile();
                }
            }
        }

        #region FIELDS

        private IWebConfigListener listener;
        private string root;
        /// <summary>
        /// Null until Configure runs; Dispose uses the null to tell whether there is anything to
        /// unregister.
        /// </summary>
        private HttpCwsServer server = null;
        private string authFilePath = string.Empty;
        /// <summary>
        /// The user list in memory, shared by the constructor, the access and users routes, and
        /// WriteToAuthFile; it can differ from auth.json, which the data route reads afresh.
        /// </summary>
        private AuthUsers authUsers = null;

        #endregion // FIELDS

        #region EVENTS

        /// <summary>
        /// Occurs when [on debug].
        /// </summary>
        public event EventHandler<DebugEventArgs> OnDebug;

        /// <summary>
        /// Occurs when [on submit].
        /// </summary>
        public event EventHandler<SubmitEventArgs> OnSubmit;

        #endregion // EVENTS

        #region METHODS
        /// <summary>
        /// Configures this instance.
        /// </summary>
        public void Configure()
        {
            try
            {
                // The server's base path is "/" plus root, e.g. root "zenletix" gives "/zenletix";
                // the request handler later expects paths of the form "/cws/zenletix/..." and adds
                // the "/cws" prefix when it is absent.
                server = new HttpCwsServer(string.Format("/{0}", root));

                HttpCwsRoute route;

                // Routes cover the page root, files directly under webconfig, files under its css,
                // js, img and js/lib folders, and the data endpoint; POST endpoints such as
                // webconfig/update reach the handler through the webconfig/{file} route.
                route = new HttpCwsRoute("webconfig");
                route.Name = "webconfig";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/{file}");
                route.Name = "webconfig.{file}";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/css/{file}");
                route.Name = "webconfig.css.{file}";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/js/{file}");
                route.Name = "webconfig.js.{file}";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/img/{file}");
                route.Name = "webconfig.img.{file}";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/js/lib/{file}");
                route.Name = "webconfig.js.lib.{file}";
                server.AddRoute(route);

                route = new HttpCwsRoute("webconfig/data");
                route.Name = "webconfig.data";
                server.AddRoute(route);

                // All routes share this one handler, which tells requests apart by their path
                // rather than by route name.
                server.ReceivedRequestEvent += new HttpCwsRequestEventHandler(server_ReceivedRequestEvent);

                // Register reports success as a bool; the result is only printed to the console
                // and not acted on.
                bool registration = server.Register();

                CrestronConsole.PrintLine("ZENLETIX_WebScripting_Registration: {0}", registration);
            }
            catch(Exception e)
            {
                // Any exception during setup is printed and swallowed, so callers of Configure get
                // no error back.
                CrestronConsole.PrintLine("PelraRio.Configure.Exception: {0}", e.Message);
            }
        }
        #endregion // METHODS

        #region HELPERS
        /// <summary>
        /// Answers each request with either an embedded file stream or a JSON envelope of Success,
        /// ErrorMessage and Payload. Any exception thrown inside, including the deliberate ones for
        /// bad payloads, missing content or disallowed methods, becomes a failure envelope carrying
        /// the exception message.
        /// </summary>
        private void server_ReceivedRequestEvent(object sender, HttpCwsRequestEventArgs args)
        {
            WebConfigResponse response = new WebConfigResponse();

            try
            {
                // A request with an empty path skips all handling, and nothing is written.
                if(!string.IsNullOrEmpty(args.Context.Request.Path))
                {
                    string path = args.Context.Request.Path;

                    // Debug listeners receive the raw path here and the resolved resource after
                    // normalising, which lets the mapping below be traced.
                    if (OnDebug != null) OnDebug(this, new DebugEventArgs(string.Format("WebConfig.Path: {0}", path)));

                    // Normalises the path so the root can be stripped whether or not the /cws
                    // prefix is present. Example: "/zenletix/webconfig" becomes
                    // "/cws/zenletix/webconfig", then "webconfig", then "webconfig/index.html";
                    // "/cws/zenletix/webconfig/css/site.css" becomes "webconfig/css/site.css".
                    if (!path.StartsWith("/cws")) path = "/cws" + path;

                    string resourcePath = path.Replace(string.Format("/cws/{0}/", root), "");
                    if (resourcePath.EndsWith("webconfig")) resourcePath = string.Format("{0}/index.html", resourcePath);
                    if (!resourcePath.StartsWith("webconfig")) resourcePath = string.Format("webconfig/{0}", resourcePath);

                    if (OnDebug != null) OnDebug(this, new DebugEventArgs(string.Format("WebConfig.Resource: {0}", resourcePath)));

                    // Method names are compared case-sensitively, so only exact "GET" and "POST"
                    // are handled; anything else reaches the final throw.
                    if (args.Context.Request.HttpMethod == "GET")
                    {
                        // Matching is by substring anywhere in the resource path, and "data" is
                        // tested before "save". "webconfig/data" returns the page data, while a
                        // path containing "save" asks the listener to save and returns an empty
                        // successful envelope.
                        if (resourcePath.Contains("data") || resourcePath.Contains("save"))
                        {
                            response.Success = true;
                            response.ErrorMessage = string.Empty;
                            response.Payload = null;

                            if (resourcePath.Contains("data"))
                            {
                                if (listener != null)
                                {
                                    WebConfigData webConfigData = new WebConfigData();

                                    webConfigData.isPremium = listener.IsPremium();
                                    // Users come from auth.json read afresh, not from the held
                                    // list, so the page sees what was last written to disk; a
                                    // missing or unreadable file gives null.
                                    webConfigData.users = GetAuthFile();
                                    webConfigData.template = listener.GetData();
                                    webConfigData.enableAuth = listener.IsAuthEnabled();
                                    webConfigData.valueUpdateType = listener.GetValueUpdateType();

                                    response.Payload = webConfigData;
                                }
                            }
                            else
                            {
                                if (listener != null) listener.SaveFile();
                            }

                            // The data and save answers use the project's serializer settings
                            // factory, while the POST answers below serialise the envelope with
                            // Json.NET defaults.
                            args.Context.Response.Write(JsonConvert.SerializeObject(response, Formatting.None, ConfigSerializerSettingsFactory.Create()), true);
                        }
                        else
                        {
                            // The content type comes from the raw request path's extension, not
                            // the resolved resource. Unknown or missing extensions get text/html,
                            // which fits the index page that a bare webconfig path resolves to.
                            if (args.Context.Request.Path.EndsWith(".css")) args.Context.Response.Headers.Set("Content-Type", "text/css");
                            else if (args.Context.Request.Path.EndsWith(".html")) args.Context.Response.Headers.Set("Content-Type", "text/html");
                            else if (args.Context.Request.Path.EndsWith(".js")) args.Context.Response.Headers.Set("Content-Type", "text/javascript");
                            else if (args.Context.Request.Path.EndsWith(".png")) args.Context.Response.Headers.Set("Content-Type", "image/png");
                            else
                                args.Context.Response.Headers.Set("Content-Type", "text/html");

                            args.Context.Response.Headers.Set("Transfer-Encoding", "chunked");

                            // The resource path resolves to an embedded resource name; when none
                            // matches, the stream is null and nothing is written for the request.
                            Stream stream = GetResourceStream(resourcePath);

                            if (stream != null)
                                args.Context.Response.Write(stream, true);
                        }
                    }
                    else if (args.Context.Request.HttpMethod == "POST")
                    {
                        // Only these four keywords are handled, tested in the order update,
                        // access, users, submit, so a path containing several is routed by the
                        // first; a POST to any other path writes nothing.
                        if (resourcePath.Contains("update") || resourcePath.Contains("access") || resourcePath.Contains("users") || resourcePath.Contains("submit"))
                        {
                            // A missing or zero-length body throws "No Content Found", which the
                            // outer catch returns as a failure envelope.
                            if (args.Context.Request.ContentLength > 0)
                            {
                                // Reads until the buffer of ContentLength bytes is full or the
                                // stream ends early, since one Read may return fewer bytes than
                                // asked; length then counts only the bytes actually received, and
                                // those are decoded with the platform's default encoding.
                                byte[] dataBuffer = new byte[args.Context.Request.ContentLength];
                                int length = 0, read;
                                while (length < dataBuffer.Length && (read = args.Context.Request.InputStream.Read(dataBuffer, length, dataBuffer.Length - length)) > 0) length += read;

                                string body = System.Text.Encoding.Default.GetString(dataBuffer, 0, length);

                                // The body must be a JSON object whose "body" key holds the real
                                // payload, e.g. {"body": {...}}. json["body"].ToString() turns
                                // that nested value back into JSON text so it can be deserialised
                                // into the type each route expects.
                                Dictionary<string, object> json = JsonConvert.DeserializeObject<Dictionary<string, object>>(body, ConfigDeserializerSettingsFactory.Create());

                                if (json != null)
                                {
                                    // Without a "body" key nothing is processed and no response is
                                    // written.
                                    if (json.ContainsKey("body"))
                                    {
                                        if (resourcePath.Contains("update"))
                                        {
                                            // For update, one item is handed to the listener; a
                                            // JSON null body gives a null item and the "Payload is
                                            // Invalid" error.
                                            WebConfigItem item = JsonConvert.DeserializeObject<WebConfigItem>(json["body"].ToString());

                                            if (item != null)
                                            {
                                                if (listener != null) listener.UpdateItem(item);

                                                response.Success = true;
                                                response.ErrorMessage = string.Empty;
                                                response.Payload = null;

                                                args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format("Payload is Invalid: {0}", json));
                                            }
                                        }
                                        else if (resourcePath.Contains("access"))
                                        {
                                            // For access, the body carries a username and
                                            // password. The user is found by exact username, the
                                            // password is compared with the stored text, and on a
                                            // match the found entry is returned as the payload.
                                            AuthUser item = JsonConvert.DeserializeObject<AuthUser>(json["body"].ToString());

                                            if (item != null)
                                            {
                                                if (authUsers != null)
                                                {
                                                    AuthUser user = authUsers.entries.Find(x => x.username == item.username);

                                                    if (user != null)
                                                    {
                                                        if (user.password == item.password)
                                                        {
                                                            response.Success = true;
                                                            response.ErrorMessage = string.Empty;
                                                            response.Payload = user;

                                                            args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                        }
                                                        else
                                                        {
                                                            response.Success = false;
                                                            response.ErrorMessage = "Incorrect password!";
                                                            response.Payload = null;

                                                            args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        response.Success = false;
                                                        response.ErrorMessage = "User does not exist!";
                                                        response.Payload = null;

                                                        args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                    }
                                                }
                                                else
                                                {
                                                    // With no held list, e.g. a non-premium listener
                                                    // before any users POST, the answer is the same as
                                                    // for an unknown user.
                                                    response.Success = false;
                                                    response.ErrorMessage = "User does not exist!";
                                                    response.Payload = null;

                                                    args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                }
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format("Payload is Invalid: {0}", json));
                                            }
                                        }
                                        else if (resourcePath.Contains("users"))
                                        {
                                            // For users, the whole list in the body replaces the
                                            // held list.
                                            AuthUsers users = JsonConvert.DeserializeObject<AuthUsers>(json["body"].ToString());

                                            if (users != null)
                                            {
                                                // Once the list (held, or else saved in the auth file) has an administrator, the
                                                // request must carry an administrator's username and password beside the entries.
                                                AuthUser login = JsonConvert.DeserializeObject<AuthUser>(json["body"].ToString());
                                                // The held list is checked first, and the file only
                                                // when none is held. The same body is read again as
                                                // an AuthUser, so its top-level username and
                                                // password keys, next to entries, supply the login.
                                                // Example: with an administrator entry present,
                                                // {"entries":[...],"username":"a","password":"p"}
                                                // passes only if an administrator named a has stored
                                                // password p; with no list or no administrator, any
                                                // list is accepted.
                                                AuthUsers current = authUsers ?? GetAuthFile();
                                                if (current != null && current.entries.Exists(x => x.administrator) && !current.entries.Exists(x => x.administrator && x.username == login.username && x.password == login.password))
                                                    throw new Exception("Access denied!");

                                                try
                                                {
                                                    // The held list is replaced before writing;
                                                    // WriteToAuthFile prints write errors instead of
                                                    // throwing, so this reply reports success either way
                                                    // and returns the new list.
                                                    authUsers = users;

                                                    WriteToAuthFile();

                                                    response.Success = true;
                                                    response.ErrorMessage = string.Empty;
                                                    response.Payload = authUsers;

                                                    args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                }
                                                catch (Exception)
                                                {
                                                    response.Success = false;
                                                    response.ErrorMessage = "Something went wrong!";
                                                    response.Payload = null;

                                                    args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                                }
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format("Payload is Invalid: {0}", json));
                                            }
                                        }
                                        else if (resourcePath.Contains("submit"))
                                        {
                                            // For submit, the body is a category of items; each
                                            // item is passed to UpdateItem in list order, and then
                                            // OnSubmit carries the category's Index.
                                            WebConfigCategory item = JsonConvert.DeserializeObject<WebConfigCategory>(json["body"].ToString());

                                            if (item != null)
                                            {
                                                // Without a listener, no item is applied and
                                                // OnSubmit is not raised, yet the reply still
                                                // reports success.
                                                if (listener != null)
                                                {
                                                    foreach(WebConfigItem webConfigItem in item.Items)
                                                    {
                                                        listener.UpdateItem(webConfigItem);
                                                    }

                                                    if (OnSubmit != null) OnSubmit(this, new SubmitEventArgs(item.Index));
                                                }

                                                response.Success = true;
                                                response.ErrorMessage = string.Empty;
                                                response.Payload = null;

                                                args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format("Payload is Invalid: {0}", json));
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("No Content Found");
                            }
                        }
                    }
                    else
                    {
                        // Any method other than GET or POST fails with a message naming it, e.g.
                        // "PUT is not Allowed!".
                        throw new Exception(string.Format("{0} is not Allowed!", args.Context.Request.HttpMethod));
                    }
                }
            }
            catch(Exception e)
            {
                // The exception message goes both to the console and back to the caller, e.g. "No
                // Content Found" or "Access denied!".
                CrestronConsole.PrintLine("PelraRio.Exception: {0}", e.Message);

                response.Success = false;
                response.ErrorMessage = e.Message;
                response.Payload = null;

                args.Context.Response.Write(JsonConvert.SerializeObject(response), true);
            }
        }

        /// <summary>
        /// Gets the resource.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private byte[] GetResource(string path)
        {
            // Resource paths become embedded resource names by turning slashes into dots under the
            // PelraRio.Resources prefix, e.g. "webconfig/css/site.css" becomes
            // "PelraRio.Resources.webconfig.css.site.css"; the whole resource is then copied into
            // a byte array in 1024-byte reads.
            path = path.Replace("/", ".");

            Assembly assembly = Assembly.GetExecutingAssembly();
            string file = string.Format("PelraRio.Resources.{0}", path);

            using (Stream stream = assembly.GetManifestResourceStream(file))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    byte[] buffer = new byte[1024];
                    int read = int.MinValue;

                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0) memoryStream.Write(buffer, 0, read);

                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets the resource stream.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private Stream GetResourceStream(string path)
        {
            // Uses the same name mapping as GetResource but returns the stream itself;
            // GetManifestResourceStream returns null when no resource has that name.
            path = path.Replace("/", ".");

            Assembly assembly = Assembly.GetExecutingAssembly();
            string file = string.Format("PelraRio.Resources.{0}", path);

            return assembly.GetManifestResourceStream(file);
        }

        /// <summary>
        /// Gets the authentication file path.
        /// </summary>
        /// <returns></returns>
        private string GetAuthFilePath()
        {
            // Builds the auth file path from the application root. With root R and separator \,
            // the result is "R\User\auth.json"; an empty root keeps the upper-case folder, giving
            // "\USER\auth.json".
            string rootPath = Directory.GetApplicationRootDirectory();
            string fileName = string.Format("{0}USER{0}auth.json", Path.DirectorySeparatorChar);

            if(rootPath.Length > 0)
                fileName = fileName.Replace("USER", "User");

            return string.Format("{0}{1}", rootPath, fileName);
        }

        /// <summary>
        /// Gets the authentication file.
        /// </summary>
        /// <returns></returns>
        private AuthUsers GetAuthFile()
        {
            // Any read or parse failure is swallowed and yields null, which callers treat as
            // having no user list.
            string filePath = GetAuthFilePath();
            AuthUsers value = null;

            try
            {
                string contents = FileUtil.ReadFile(filePath);

                value = JsonConvert.DeserializeObject<AuthUsers>(contents, ConfigDeserializerSettingsFactory.Create());
            }
            catch { }
            
            return value;
        }

        /// <summary>
        /// Writes to authentication file.
        /// </summary>
        private void WriteToAuthFile()
        {
            // Nothing is written while the held list is null.
            if(authUsers != null)
            {
                string filePath = GetAuthFilePath();

                if (!string.IsNullOrEmpty(filePath))
                {
                    try
                    {
                        // The old file is deleted before the new JSON is written; errors from
                        // either step are printed and not rethrown, so callers carry on.
                        File.Delete(filePath);

                        FileUtil.WriteFile(filePath, JsonConvert.SerializeObject(authUsers, Formatting.None, ConfigSerializerSettingsFactory.Create()));
                    }
                    catch(Exception e)
                    {
                        CrestronConsole.PrintLine("PelraRio.WriteToAuthFile.Exception: {0}", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Obfuscates the password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        private string ObfuscatePassword(string password)
        {
            // Null or empty passwords pass through unchanged. Otherwise each character is bitwise
            // complemented and cast to a byte, keeping the low eight bits, and the bytes are
            // Base64-encoded: "A" (0x41) complements to 0xBE, which encodes as "vg==".
            if (string.IsNullOrEmpty(password)) return password;
            else
            {
                ByteBuffer buffer = new ByteBuffer();

                for (int i=0;i<password.Length;i++)
                {
                    buffer.Append((byte)~password[i]);
                }

                return System.Convert.ToBase64String(buffer.ToArray());
            }
        }

        /// <summary>
        /// De-obfuscates the password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        private string DeObfuscatePassword(string password)
        {
            if (string.IsNullOrEmpty(password)) return password;
            else
            {
                byte[] passwordBytes = System.Convert.FromBase64String(password);
                ByteBuffer buffer = new ByteBuffer();

                for(int i=0;i<passwordBytes.Length;i++)
                {
                    buffer.Append((byte)~passwordBytes[i]);
                }

                return buffer.ToString();
            }
        }
        #endregion // HELPERS

        #region Dispose
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Clearing root comes first, so it happens even when Configure never ran; the early
            // return then makes a second Dispose do nothing. Removing a new delegate for the same
            // method detaches the handler, since delegates compare equal by target and method.
            root = string.Empty;
            if (server == null) return;
            server.Routes.Clear();
            server.ReceivedRequestEvent -= new HttpCwsRequestEventHandler(server_ReceivedRequestEvent);
            server.Unregister();
            server.Dispose();
            server = null;
        }
        #endregion // Dispose

    }
}
