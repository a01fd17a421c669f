/*
 * Two small registries for storage work. BlobLeaseManage takes a 60-second lease on a block blob
 * and stores the blob and lease ID under a name the caller chooses. A later call can then release
 * the lease or fetch the entry by that name. Lease failures come back in a dtoResult rather than
 * as exceptions. DownloadCancelManager keeps the cancellation sources of running downloads so that
 * CancelAll can cancel them together.
 */
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using PAClientShared;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AzureCommsCommon
{
    public class BlobWithLease
    {
        public CloudBlockBlob Blob;
        public string LeaseID;
    }

    /// <summary>
    /// The blob leases this client holds, by remote name. A lease lapses after a minute if never released.
    /// </summary>
    public class BlobLeaseManage
    {
        /// <summary>
        /// A concurrent map, so lease calls from different tasks can add and remove names without a
        /// lock. Acquiring again under the same name replaces the stored entry.
        /// </summary>
        readonly ConcurrentDictionary<string, BlobWithLease> m_leases = new ConcurrentDictionary<string, BlobWithLease>();

        public async Task<dtoResult> AcquireLease(CloudBlockBlob blob, string name)
        {
            dtoResult ret = new dtoResult();
            try
            {
                // A null proposed lease ID lets the storage service choose the ID.
                string leaseID = await blob.AcquireLeaseAsync(TimeSpan.FromSeconds(60), null);
                m_leases[name] = new BlobWithLease { Blob = blob, LeaseID = leaseID };
                ret.Result = true;
            }
            catch (StorageException ex)
            {
                if (ex.IsCloudNotFoundException())
                {
                    // A missing blob is flagged with this marker in StringData1, so callers can
                    // tell it from other storage errors. Every failure also carries the message
                    // and the exception, and Result is set true only on success.
                    ret.StringData1 = "BLOB_NO_EXIST";
                }
                ret.MessageText = ex.Message;
                ret.ThrownException = ex;
            }
            return ret;
        }

        public async Task<bool> ReleaseLease(string name)
        {
            BlobWithLease bwl;
            // The entry is removed before the release call, so a failing release still forgets the
            // name, and its exception reaches the caller.
            if (!m_leases.TryRemove(name, out bwl))
            {
                return false;
            }
            await bwl.Blob.ReleaseLeaseAsync(new AccessCondition { LeaseId = bwl.LeaseID });
            return true;
        }

        public BlobWithLease GetBlobWithLease(string name)
        {
            BlobWithLease bwl;
            return m_leases.TryGetValue(name, out bwl) ? bwl : null;
        }
    }

    /// <summary>
    /// The running downloads, so that they can all be cancelled at once.
    /// </summary>
    public class DownloadCancelManager
    {
        readonly List<CancellationTokenSource> m_active = new List<CancellationTokenSource>();

        public void RegisterDownload(CancellationTokenSource cts)
        {
            lock (m_active) m_active.Add(cts);
        }

        public void DeregisterDownload(CancellationTokenSource cts)
        {
            lock (m_active) m_active.Remove(cts);
        }

        public void CancelAll()
        {
            List<CancellationTokenSource> all;
            // Copies under the lock and cancels outside it, so a cancel callback that deregisters
            // a download does not change the list being walked.
            lock (m_active) all = m_active.ToList();
            all.ForEach(c => c.Cancel());
        }
    }
}
