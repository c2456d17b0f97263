/*
 * Wraps the file-storage calls of RestApi in fire-and-forget methods that report their results
 * through events. Each public method hands RestApi a callback, and when the response arrives that
 * callback checks the HTTP status, deserializes the JSON where needed and raises the matching
 * event. List, search and path lookups share three callbacks built once in the constructor, so
 * GetFiles, GetFileByMD5 and GetFileBySHA1 all end in FileListReceived. Downloads open a
 * FileStream first, pass it to RestApi to fill and, on success, hand it to FileReceived. The
 * RestApi instance and the serializer are resolved lazily on first use.
 */
using ZALRANEX.Plugin.Api.Model;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Rest.Serialization;
using ZALVETIX.Services.Client;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using File = ZALRANEX.Plugin.Api.Model.File;

namespace ZALRANEX.Plugin.Api
{
    public class Files
    {
        #region Properties
        private IZalvetixSettings _settings = null;
        private IZalvetixSettings Settings
        {
            get
            {
                if(_settings == null)
                {
                    _settings = EntryPoint.Instance.Container.GetInstance<IZalvetixSettings>();
                }

                return _settings;
            }
        }

        /// <summary>
        /// Resolved from the plugin container on first access and then reused, so the container has
        /// to be ready before the first request rather than when the object is constructed.
        /// </summary>
        private RestApi _restApi = null;
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                {
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                }

                return _restApi;
            }
        }

        /// <summary>
        /// Lazily set to the shared JsonSerialization.Default instance and used only inside the
        /// response callbacks.
        /// </summary>
        private JsonSerialization _serializer = null;
        private JsonSerialization Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = JsonSerialization.Default;
                }
                return _serializer;
            }
        }

        #endregion

        #region EVENTS
        /// <summary>
        /// These events are invoked without a null check, so a handler must be attached before the
        /// matching request is made, or the callback throws when the response arrives.
        /// </summary>
        public event Action<FileStream> FileReceived;
        public event Action<ZALRANEX.Plugin.Api.Model.Files> FileListReceived;
        public event Action<ZALRANEX.Plugin.Api.Model.Files> FileSearchResultReceived;
        public event Action<string,bool> MD5Checked;
        public event Action<string,bool> SHA1Checked;
        public event Action<List<string>> FilePathsReceived;
        public event Action<string> FileAdded;
        public event Action FileAddedError;
        public event Action<string> FileEdited;
        public event Action<string, bool> FileDeleted;
        #endregion

        #region Callbacks
        /// <summary>
        /// Each is built once and reused for every request of its kind, so overlapping requests all
        /// report through the same event, and a result carries nothing that ties it to the call
        /// that asked for it.
        /// </summary>
        private Action<IRestResponse> _getPathsCallback;
        private Action<IRestResponse> _getFilesCallback;
        private Action<IRestResponse> _searchFileCallback;
        #endregion

        public Files()
        {

            // Path responses arrive as an object that wraps a string list in item, and only that
            // list is passed to FilePathsReceived.
            _getPathsCallback = delegate (IRestResponse res)
            {
                List<string> fileResponse = Serializer.Deserialize<Paths>(res).item;

                FilePathsReceived(fileResponse);
            };

            _getFilesCallback = delegate (IRestResponse res)
            {
                ZALRANEX.Plugin.Api.Model.Files fileResponse = Serializer.Deserialize<ZALRANEX.Plugin.Api.Model.Files>(res);

                FileListReceived(fileResponse);
            };

            _searchFileCallback = delegate (IRestResponse res)
            {
                ZALRANEX.Plugin.Api.Model.Files search_result = Serializer.Deserialize<ZALRANEX.Plugin.Api.Model.Files>(res);

                FileSearchResultReceived(search_result);
            };

        }

        #region PUBLIC METHODS
        public void GetFile(File file)
        {
            GetFile(file.id);
        }

        public void GetFile(string param)
        {
            // Path.GetTempFileName creates an empty, uniquely named temporary file and returns its
            // path, and the download is written into that file.
            GetFile(param, Path.GetTempFileName());
        }

        public void GetFile(File file, string destFilePathAndName)
        {
            GetFile(file.id, destFilePathAndName);
        }

        /// <summary>
        /// The stream is opened before the request and handed to the client to write into. It is
        /// not closed here on success, so the FileReceived handler owns it. On a non-OK status no
        /// event is raised and the stream is closed.
        /// </summary>
        public void GetFile(string param, string destFilePathAndName)
        {
            // Opened before the request so RestApi can stream the body into it. The delegate
            // closes over writer, so the same stream reaches FileReceived.
            FileStream writer = System.IO.File.OpenWrite(destFilePathAndName);
            RestApi.GetFile(delegate (IRestResponse res)
            {
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    FileReceived(writer);
                }
                else
                {
                    writer.Dispose();
                }
            },
            param,
            writer);
        }

        public void GetFiles()
        {
            RestApi.GetFiles(_getFilesCallback);
        }

        public void GetFiles(string path)
        {
            RestApi.GetFiles(_getFilesCallback,path);
        }
        public void SearchFileByName(string name)
        {
            RestApi.SearchFile(_searchFileCallback, name);
        }

        public void SearchFileByDescription(string description)
        {
            RestApi.SearchFile(_searchFileCallback, description, true);
        }

        /// <summary>
        /// MD5Checked receives the queried hash back with true for a 200 and false for any other
        /// status, so several checks running at once can be told apart by hash.
        /// </summary>
        public void CheckMD5(string hashMD5, string param)
        {
            RestApi.file_md5(delegate (IRestResponse res)
            {
                bool response = res.StatusCode == HttpStatusCode.OK;
                MD5Checked(hashMD5, response);
            },
            hashMD5,
            param);
        }

        /// <summary>
        /// Same RestApi call as CheckMD5, but without param and with the shared list callback, so
        /// matches arrive through FileListReceived.
        /// </summary>
        public void GetFileByMD5(string hashMD5)
        {
            RestApi.file_md5(_getFilesCallback, hashMD5);
        }

        public void CheckSHA1(string hashSHA1, string param)
        {
            RestApi.file_sha1(delegate (IRestResponse res)
            {
                bool response = res.StatusCode == HttpStatusCode.OK;
                SHA1Checked(hashSHA1, response);
            },
            hashSHA1,
            param);
        }

        public void GetFileBySHA1(string hashSHA1)
        {
            RestApi.file_sha1(_getFilesCallback, hashSHA1);
        }

        public void GetPaths()
        {
            RestApi.GetFilePaths(_getPathsCallback);
        }

        public void GetPaths(string path)
        {
            RestApi.GetFilePaths(_getPathsCallback,path);
        }


        public void GetZipFile(string param = null)
        {
            GetZipFile(Path.GetTempFileName(), param);
        }

        /// <summary>
        /// Follows the same stream ownership as GetFile: on a 200 the open stream goes to
        /// FileReceived, and on any other status it is disposed.
        /// </summary>
        public void GetZipFile(string destFilePathAndName, string param = null)
        {
            FileStream writer = System.IO.File.OpenWrite(destFilePathAndName);

            Action<IRestResponse> callback = delegate (IRestResponse res)
            {
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    FileReceived(writer);
                }
                else
                {
                    writer.Dispose();
                }
            };

            if (param != null)
            {
                RestApi.GetFileZip(callback, param, writer);
            }
            else
            {
                RestApi.GetFileZip(callback, null, writer);
            }
        }
        #endregion

        #region ADD FILE METHODS
        // adds a file from the path sourceFile
        public void AddFile(string sourceFile, string fileName, string fileMimeType, string filePath = null, string fileDescription = null)
        {
            // A missing source fails synchronously with FileNotFoundException before any request
            // is made. An existing file is read whole into memory and forwarded to the byte-array
            // overload.
            if (System.IO.File.Exists(sourceFile))
            {
                byte[] fileBytes = System.IO.File.ReadAllBytes(sourceFile);

                 AddFile(fileBytes,  fileName,  fileMimeType,  filePath,  fileDescription);
            }
            else
            {
                throw new FileNotFoundException();
            }
        }

        public void AddFile(byte[] fileBytes, string fileName, string fileMimeType, string filePath = null, string fileDescription = null)
        {
            Action<IRestResponse> addFilecallback = delegate (IRestResponse res)
            {
                // The callback moves onto the WPF dispatcher with a blocking Invoke, so FileAdded
                // and FileAddedError handlers run on the UI thread and may touch controls.
                Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (res.StatusCode == HttpStatusCode.OK)
                        {
                            // The new file's address is taken from the header named exactly
                            // "Location". If a 200 lacks that header, Find returns null and the
                            // property access throws.
                            FileAdded(res.Headers.ToList().Find(x => x.Name == "Location").Value.ToString());
                        }
                        else
                        {
                            FileAddedError();
                        }
                    });
            };

            RestApi.AddFile(addFilecallback, fileName, fileMimeType, fileBytes, filePath, fileDescription);
        }
        #endregion

        #region EDIT FILE METHODS
        /// <summary>
        /// A null sourceFile leaves fileBytes null, and that null is passed through alongside the
        /// other optional fields. A sourceFile path that does not exist throws before any request
        /// is made.
        /// </summary>
        public void EditFile(File restFile, string sourceFile = null, string fileName = null, string fileDescription = null, string fileMimeType = null, string filePath = null)
        {
            byte[] fileBytes = null;

            if (sourceFile != null)
            {
                if (System.IO.File.Exists(sourceFile))
                {
                    fileBytes = System.IO.File.ReadAllBytes(sourceFile);
                }
                else
                {
                    throw new FileNotFoundException();
                }
            }
            EditFile(restFile.id, fileBytes, fileName, fileDescription, fileMimeType, filePath);
        }

        /// <summary>
        /// Forwards straight to the id-based overload, using restFile.id.
        /// </summary>
        public void EditFile(File restFile, byte[] fileBytes = null, string fileName = null, string fileDescription = null, string fileMimeType = null, string filePath = null)
        {
            EditFile(restFile.id, fileBytes, fileName, fileDescription, fileMimeType, filePath);
        }

        public void EditFile(string id, string sourceFile = null, string fileName = null, string fileDescription = null, string fileMimeType = null, string filePath = null)
        {
            byte[] fileBytes = null;

            if (sourceFile != null)
            {
                if (System.IO.File.Exists(sourceFile))
                {
                    fileBytes = System.IO.File.ReadAllBytes(sourceFile);
                }
                else
                {
                    throw new FileNotFoundException();
                }
            }

            EditFile(id, fileBytes, fileName, fileDescription, fileMimeType, filePath);
        }

        public void EditFile(string id, byte[] fileBytes = null , string fileName = null, string fileDescription = null, string fileMimeType = null, string filePath = null)
        {
            // Unlike the AddFile callback, this one is not marshalled to the dispatcher, and a
            // non-200 status raises nothing.
            Action<IRestResponse> editFilecallback = delegate (IRestResponse res)
            {
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    // This looks up the "location" header with a case-insensitive match. A 200
                    // without it throws.
                    FileEdited(res.Headers.ToList().Find(x => string.Equals(x.Name, "location", StringComparison.OrdinalIgnoreCase)).Value.ToString());
                }
            };

            RestApi.EditFile(editFilecallback, id, fileName, fileDescription, fileMimeType, filePath, fileBytes);
        }

        #endregion
        #region DELETE FILE METHODS
        public void DeleteFile(File restFile)
        {
            // Folders are recognised by this MIME type and deleted by their full path with
            // isFolder set, rather than by id. For example, path "docs" and name "img" give the
            // parameter "docs/img".
            if (restFile.mime_type == "inode/directory")
            {
                DeleteFile(restFile.path + '/' + restFile.name, true);
            }
            else
            {
                DeleteFile(restFile.id);
            }
        }

        public void DeleteFile(string param)
        {
            DeleteFile(param, false);
        }

        /// <summary>
        /// FileDeleted echoes the same param and isFolder back only on a 200, so the handler can
        /// remove the matching entry. Other statuses raise nothing.
        /// </summary>
        public void DeleteFile(string param , bool isFolder)
        {
            RestApi.DeleteFile(delegate (IRestResponse res)
            {
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    FileDeleted(param, isFolder);
                }
            }
            ,param,isFolder);
        }
        #endregion
    }
}
