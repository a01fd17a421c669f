using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EmbedIO;
using EmbedIO.Routing;
using EmbedIO.WebApi;
using HttpMultipartParser;

namespace ClientWPF
{
    /// <summary>
    /// Serves the local web endpoint started at launch; each posted file is saved to the upload
    /// temporary folder and attached to the topic named in the form.
    /// </summary>
    public class WebEditorController : WebApiController
    {
        [Route(HttpVerbs.Post, "/upload")]
        public async Task Upload()
        {
            try
            {
                MultipartFormDataParser form = await MultipartFormDataParser.ParseAsync(Request.InputStream);

                string topicIDFromClient = form.GetParameterValues("topicID").FirstOrDefault();
                string fileName = form.GetParameterValues("fileName").FirstOrDefault();


                foreach (FilePart file in form.Files)
                {
                    // When a fileName field is sent it names every file in the request;
                    // Path.GetFileName keeps only the last path segment so the name cannot point
                    // outside the folder. Failures are logged and fail the request.
                    await Base.BaseFile.AddFile(
                        Base.BaseFile.SaveStreamAsFile(Base.BaseValues.UploadTemporaryFolder, file.Data, 
                        Path.GetFileName(fileName != null ? fileName : file.FileName)),
                        topicIDFromClient);
                }
            }
            catch (Exception ex)
            {
                BaseUtils.LogException(ex);
                throw;
            }
        }
    }
}
