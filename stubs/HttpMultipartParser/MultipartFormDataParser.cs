// Stand-in for HttpMultipartParser: parses a multipart/form-data body into its fields and files, handing on to Microsoft.AspNetCore.WebUtilities.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;

namespace HttpMultipartParser
{
    public class FilePart
    {
        /// <summary>
        /// Only the file name and data are kept here. HttpMultipartParser's FilePart also carries
        /// the field name, content type and content disposition.
        /// </summary>
        public FilePart(string fileName, Stream data) { FileName = fileName; Data = data; }
        public string FileName { get; }
        public Stream Data { get; }
    }

    public class MultipartFormDataParser
    {
        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public List<FilePart> Files { get; } = new List<FilePart>();

        public IEnumerable<string> GetParameterValues(string name) => _parameters.Where(p => p.Key == name).Select(p => p.Value);

        /// <summary>Reads the whole body; the boundary is taken from its first line.</summary>
        public static async Task<MultipartFormDataParser> ParseAsync(Stream stream)
        {
            var body = new MemoryStream();
            await stream.CopyToAsync(body);
            body.Position = 0;
            var boundary = new StreamReader(body).ReadLine().Substring(2);
            body.Position = 0;

            var parser = new MultipartFormDataParser();
            var reader = new MultipartReader(boundary, body);
            for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
            {
                var file = section.AsFileSection();
                if (file != null)
                {
                    var data = new MemoryStream();
                    await file.FileStream.CopyToAsync(data);
                    data.Position = 0;
                    parser.Files.Add(new FilePart(file.FileName, data));
                }
                else
                {
                    var field = section.AsFormDataSection();
                    parser._parameters.Add(new KeyValuePair<string, string>(field.Name, await field.GetValueAsync()));
                }
            }
            return parser;
        }
    }
}
