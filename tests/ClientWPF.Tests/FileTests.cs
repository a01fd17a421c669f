/*
 * Exercises the file feature against the shown test circle. NewFile writes text into a fresh
 * temporary folder so each test gets its own path. NewTopic creates a topic in the host and
 * returns its ID. Each test then adds files through BaseFile or the local upload endpoint and
 * reads them back by topic, checking the listed name, the stored content, the description, the
 * revision chain and the names taken from a multipart form.
 */
using ClientWPF.Base;
using ClientWPF.ViewModels.Files;
using PAClientShared;
using Prism.Services.Dialogs;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ClientWPF.Tests
{
    public class FileTests
    {
        static string NewFile(string name, string text)
        {
            // A new GUID folder per call keeps two files with the same name from colliding, so the
            // file name passed in reaches AddFile unchanged.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        static string NewTopic(PrivAppHost host)
        {
            // The GUID suffix keeps each test's topic apart in the shared circle, so a topic lists
            // only the files its own test added; ObjectData1 is cast to TopicPublicSettings to
            // read the new ID.
            return ((TopicPublicSettings)host.TopicCreate2("Docs " + Guid.NewGuid().ToString("N"), "", host.MasterProfile().MasterProfileID, true).ObjectData1).ID;
        }

        [Fact]
        public async Task DroppedFileRenamedAndDescribedIsListedInItsTopic()
        {
            var host = TestCircle.Show();
            string topicID = NewTopic(host);

            // The file on disk has a different name from the one passed here, so the assertions
            // below show that the topic keeps the passed name and description.
            await BaseFile.AddFile(NewFile("scan0001.txt", "budget"), topicID, "Budget.txt", "for Q3");

            FileRecord listed = Assert.Single(BaseFile.GetFileRecords(host, new[] { topicID }));
            Assert.Equal("Budget.txt", listed.FileName);
            Assert.Equal("budget", System.IO.File.ReadAllText(listed.GetLocalFullPath(host)));
            var properties = new FilePropertiesViewModel();
            // The dialog gets a model holding only the FMapID, so the description it shows has to
            // come from the stored record.
            properties.OnDialogOpened(new DialogParameters { { "File", new Models.File { FMapID = listed.FmapID } } });
            Assert.Equal("for Q3", properties.Metadata.Description);
            // The type icon the list shows stays the same each time the file is listed.
            string icon = FileItemForJS.GetFileItemForJSFromFileRecord(listed, host, null, 0).IconPath;
            Assert.Equal(icon, FileItemForJS.GetFileItemForJSFromFileRecord(listed, host, null, 0).IconPath);
        }

        [Fact]
        public async Task NewRevisionReplacesTheFileInTheListAndBothRevisionsAreShown()
        {
            var host = TestCircle.Show();
            string topicID = NewTopic(host);
            FileRecord first = await BaseFile.AddFile(NewFile("plan.txt", "one"), topicID);

            // Passing the first record as the last argument makes this upload a revision: the list
            // must then hold one entry with the second FmapID, and the revision details must
            // number 0 and 1, each with its own file name.
            FileRecord second = await BaseFile.AddFile(NewFile("plan v2.txt", "two"), topicID, null, "", first);

            Assert.Equal(second.FmapID, Assert.Single(BaseFile.GetFileRecords(host, new[] { topicID })).FmapID);
            var revisions = BaseFile.GetRevisionDetails(second.FmapID);
            Assert.Equal(new[] { 0, 1 }, revisions.Select(r => r.RevisionNumber));
            Assert.Equal(new[] { "plan.txt", "plan v2.txt" }, revisions.Select(r => r.RevisionFileName));
        }

        [Fact]
        public async Task FilesPostedByTheEditorFormKeepTheirOwnNames()
        {
            var host = TestCircle.Show();
            string topicID = NewTopic(host);
            // The local server is started before the form is posted, since the upload goes to
            // localhost on the configured port.
            BaseUtils.StartServerLocal();

            using (var client = new HttpClient())
            using (var form = new MultipartFormDataContent())
            {
                form.Add(new StringContent(topicID), "topicID");
                // Both parts share the field name "file" and differ only in their file names,
                // which the assertion below expects to be kept as the stored names.
                form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("a")), "file", "agenda.txt");
                form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("b")), "file", "minutes.txt");
                Assert.True((await client.PostAsync($"http://localhost:{PrivAppConfig.Settings.LocalServerPort}/upload", form)).IsSuccessStatusCode);
            }

            // The names are sorted, so the check does not depend on the order in which the parts
            // were stored.
            Assert.Equal(new[] { "agenda.txt", "minutes.txt" }, BaseFile.GetFileRecords(host, new[] { topicID }).Select(r => r.FileName).OrderBy(n => n));
        }
    }
}
