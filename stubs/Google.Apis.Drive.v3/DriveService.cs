// Stand-in for Google.Apis.Drive.v3 (Google Drive client, not served here): the service and the file upload the parts call, built on the served Google.Apis core (resumable media upload).
using System.Collections.Generic;
using System.IO;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util;

namespace Google.Apis.Drive.v3
{
    public class DriveService : BaseClientService
    {
        public DriveService(Initializer initializer) : base(initializer)
        {
            Files = new FilesResource(this);
        }

        public override string Name => "drive";

        public override string BaseUri => "https://www.googleapis.com/drive/v3/";

        public override string BasePath => "drive/v3/";

        public override IList<string> Features => new string[0];

        public virtual FilesResource Files { get; }

        /// <summary>The OAuth scopes the service asks for.</summary>
        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";

            public const string DriveFile = "https://www.googleapis.com/auth/drive.file";
        }
    }

    public class FilesResource
    {
        private readonly IClientService _service;

        public FilesResource(IClientService service)
        {
            _service = service;
        }

        /// <summary>An upload (to the service's upload path) that creates <paramref name="body"/> with the content of <paramref name="stream"/>.</summary>
        public virtual CreateMediaUpload Create(Data.File body, Stream stream, string contentType)
        {
            return new CreateMediaUpload(_service, body, stream, contentType);
        }

        public class CreateMediaUpload : ResumableUpload<Data.File, Data.File>
        {
            public CreateMediaUpload(IClientService service, Data.File body, Stream stream, string contentType)
                : base(service, "/upload/" + service.BasePath + "files", "POST", stream, contentType)
            {
                Body = body;
            }

            /// <summary>The fields of the created file that the response carries.</summary>
            [RequestParameter("fields", RequestParameterType.Query)]
            public virtual string Fields { get; set; }
        }
    }
}
