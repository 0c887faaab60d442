/*
 * Calls UpdateServices against the server that Stubs runs: synchronous GetRepository, GetObject
 * and GetReleaseNotes, the event-based GetRepositoryAsync, and Internet.IsConnected. The class
 * belongs to the UpdateServices collection, so the server is up before these tests run and Stubs
 * is injected to give its Url.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using SolraFen.Deploy;
using Xunit;

namespace SolraFen.Tests
{
    [Collection("UpdateServices")]
    public class UpdateServicesTests
    {
        /// <summary>
        /// One user XML, made from two random GUIDs, is reused for every call.
        /// </summary>
        static readonly string UserInformation = new UserInformation(Guid.NewGuid(), Guid.NewGuid()).Xml;
        readonly Stubs stubs;

        public UpdateServicesTests(Stubs stubs)
        {
            this.stubs = stubs;
        }

        [Fact]
        public void TheCallsAnswerFromTheServiceAtTheDefaultAddress()
        {
            var service = new UpdateServices();
            var repository = Repository.Parse(service.GetRepository(UserInformation));
            var core = repository.Objects.First();

            // The object's bytes must equal the stubs/data file of the same name, looked up by its
            // Identifier string.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Stubs.Folder, "data", core.Name)), service.GetObject(UserInformation, core.Identifier.ToString()));
            // An unknown identifier must give null.
            Assert.Null(service.GetObject(UserInformation, Guid.NewGuid().ToString()));

            // Each child element of the release notes becomes a Note carrying text and a date.
            var notes = XElement.Parse(service.GetReleaseNotes(UserInformation)).Elements().Select(e => new Note(e)).ToArray();
            Assert.Equal("Fixed a bug in the download of large objects.", notes[0].Value);
            Assert.Equal(new DateTime(2026, 11, 2), notes[0].Date);
        }

        [Fact]
        public async Task AnAsyncCallRaisesCompletedWithItsResult()
        {
            var service = new UpdateServices();
            var completed = new TaskCompletionSource<GetRepositoryCompletedEventArgs>();
            // The async call returns before its result arrives, so the handler completes a
            // TaskCompletionSource that the test awaits.
            service.GetRepositoryCompleted += (sender, e) => completed.SetResult(e);
            service.GetRepositoryAsync(UserInformation);

            // The result must equal the text of repository.xml exactly.
            Assert.Equal(File.ReadAllText(Path.Combine(Stubs.Folder, "data", "repository.xml")), (await completed.Task).Result);
        }

        [Fact]
        public void IsConnectedOnlyWhereAServerAnswers()
        {
            Assert.True(Internet.IsConnected(stubs.Url));
            // A port just freed by FreePort has no listener, so IsConnected must return false.
            Assert.False(Internet.IsConnected("http://127.0.0.1:" + Stubs.FreePort() + "/"));
        }
    }
}
