/*
 * Looks up ground height for a point from zipped height-grid tiles kept under the user's documents
 * folder, and downloads tiles that are missing. getElevation maps a point to a tile id. If that
 * tile's zip is on disk it reads the value through getSrtmEle; otherwise it queues the id, starts
 * downloadSrtmAsync and returns noData in the meantime. The download loop drains that shared
 * queue, writes each file under a temporary name first, and then asks the form's marker functions
 * to refresh missing heights. Only the most recently read tile is kept decompressed in memory,
 * keyed by its id, and readCachedStream turns a position into a byte offset in that grid.
 */
using GMap.NET;
using Mapper.Common;
using Mapper.Gpx;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Mapper
{
    public class Elevations
    {
        /// <summary>
        /// Form whose marker functions are told to refresh after each download pass.
        /// </summary>
        private Form1 mapper;
        /// <summary>
        /// Most recently started download loop; its status decides whether a new loop may start.
        /// </summary>
        Task downloadTask;
        /// <summary>
        /// Written by the connectivity probe's completion callback and read by getElevation; it
        /// only ever changes from false to true.
        /// </summary>
        private volatile bool internetAvailable = false;

        public double worldCellSize = 30;
        public double ukCellSize = 50;
        /// <summary>
        /// Queue of tile ids awaiting download. getElevation appends to it, and the download
        /// methods consume it from the front, removing each id whether its download succeeds or
        /// fails.
        /// </summary>
        List<SrtmId> srtmIds = new List<SrtmId>();
        /// <summary>
        /// Id of the tile whose grid currently sits in cachedMs; both the SRTM and viewfinder
        /// readers use it, so a tile read by one is reused by the other.
        /// </summary>
        string cachedSrtmId = "";
        string elevationsDir = "";
        string viewfinderDir = "";
        MemoryStream cachedMs = new MemoryStream();

        /// <summary>
        /// Earthdata login, offered as Basic credentials for the URS host in downloadSrtmAsync.
        /// </summary>
        string username = "YOUR_EARTHDATA_USERNAME";
        string password = "YOUR_EARTHDATA_PASSWORD";

        /// <summary>
        /// Returned whenever no height is available: the tile is not on disk, a read fails, or the
        /// sample is void.
        /// </summary>
        public int noData = -9999;

        public Elevations(Form1 form1)
        {
            mapper = form1;
            // Starts the probe without waiting for it; until its callback succeeds,
            // internetAvailable stays false and no downloads are queued.
            CheckInternetConnectivity();
            string mydocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            elevationsDir = mydocs + @"\Mapper\Maps\Elevations";
            viewfinderDir = mydocs + @"\Mapper\Maps\Elevations\SRTM";
            // Only the base folder is created here; per-tile subfolders and the viewfinder folder
            // are created when a download needs them.
            Directory.CreateDirectory(elevationsDir);
        }

        public int getElevation(PointLatLng position)
        {
            // readCachedStream later parses this id as a hemisphere letter, two latitude digits, a
            // hemisphere letter and three longitude digits.
            SrtmId srtmId = new SrtmId(position.Lat, position.Lng);
            string srtmFile = deduceSrtmZipFile(srtmId);
            if (File.Exists(srtmFile))
            {
                return getSrtmEle(srtmId, position);
            }
            else
            {
                bool found = false;
                // Linear scan, so an id that is already waiting is not queued twice.
                foreach (SrtmId s in srtmIds)
                {
                    if (s.id.Equals(srtmId.id))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found && internetAvailable)
                {
                    srtmIds.Add(srtmId);
                    // An async method's Task reports WaitingForActivation while it is suspended at
                    // an await, so both states mean a loop is still draining the queue; that loop
                    // picks up the new id instead of a second loop being started.
                    if (downloadTask == null || (!downloadTask.Status.Equals(TaskStatus.Running) && !downloadTask.Status.Equals(TaskStatus.WaitingForActivation)))
                    {
                        downloadTask = downloadSrtmAsync();
                    }
                }
                // Returned right away for a missing tile, whether or not a download was queued.
                return noData;
            }
        }

        public string deduceSrtmZipFile(SrtmId srtmId)
        {
            string folderPath = elevationsDir;
            // Tiles are grouped by the first three characters of the id: for N51W002 the file is
            // Elevations\N51\N51W002.SRTMGL1.hgt.zip.
            string subFolder = srtmId.id.Substring(0, 3);
            return folderPath + @"\" + subFolder + @"\" + srtmId.id + ".SRTMGL1.hgt.zip";
        }

        public string deduceViewfinderZipFile(SrtmId srtmId)
        {
            string path = viewfinderDir;
            // Viewfinder archives sit directly in the SRTM folder, named by the tile's
            // viewFinderSquare.
            return path + @"\" + srtmId.viewFinderSquare + ".zip";
        }

        public async Task downloadSrtmAsync()
        {
            if (srtmIds.Count > 0)
            {
                // Always works on the head of the queue and removes it on every path, so the loop
                // ends only when no ids remain, including ids that getElevation adds during an
                // await.
                while (srtmIds.Count > 0)
                {
                    SrtmId srtmId = srtmIds[0];

                    // The remote archive name uses the lower-case id, while local paths keep the
                    // id as given.
                    string url = "https://data.lpdaac.earthdatacloud.nasa.gov/lp-prod-protected/NASADEM_HGT.001/NASADEM_HGT_" + srtmId.id.ToLower() + "/NASADEM_HGT_" + srtmId.id.ToLower() + ".zip";
                    string folderPath = elevationsDir;
                    string subFolder = srtmId.id.Substring(0, 3);
                    string tempFilePath = folderPath + @"\" + subFolder + @"\" + srtmId + ".SRTMGL1.hgt.tmp";
                    string extractedFileFolder = folderPath + @"\" + subFolder;

                    string srtmZipFileName = deduceSrtmZipFile(srtmId);
                    // A tile that is already present is dropped without downloading.
                    if (File.Exists(srtmZipFileName))
                    {
                        srtmIds.RemoveAt(0);
                        continue;
                    }
                    if (!Directory.Exists(extractedFileFolder))
                    {
                        Directory.CreateDirectory(extractedFileFolder);
                    }
                    CookieAwareWebClient webClient = null;
                    try
                    {
                        webClient = new CookieAwareWebClient();
                        string urs = "https://urs.earthdata.nasa.gov";    // Earthdata URS
                        CredentialCache myCache = new CredentialCache();
                        // Credentials are registered for the URS host prefix, so they are offered
                        // only to requests under that host.
                        myCache.Add(new Uri(urs), "Basic", new NetworkCredential(username, password));
                        webClient.Credentials = myCache;
                        // Downloading to a temporary name keeps a partial file from passing the
                        // File.Exists check on the zip name that getElevation and this loop rely
                        // on.
                        await webClient.DownloadFileTaskAsync(new Uri(url), tempFilePath);
                        webClient.Dispose();
                        webClient = null;
                        if (File.Exists(tempFilePath))
                        {
                            if(File.Exists(srtmZipFileName)) File.Delete(srtmZipFileName);
                            // File.Move fails if the target exists, hence the delete just before
                            // it.
                            File.Move(tempFilePath, srtmZipFileName);
                        }
                        srtmIds.RemoveAt(0);
                    }
                    catch (Exception)
                    {
                        if (webClient != null) webClient.Dispose();
                        if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
                        // A failed tile is dropped rather than retried here; a later getElevation
                        // call for the same tile queues it again.
                        srtmIds.RemoveAt(0);
                    }
                }
            }
            // Runs once after the queue is empty, even if nothing was downloaded.
            mapper.markerFunctions.refreshMissingElevations();
        }

        /// <summary>
        /// Uses the same queue-draining scheme and the same srtmIds queue as downloadSrtmAsync, but
        /// fetches without credentials and stores archives named by viewFinderSquare.
        /// </summary>
        public async Task downloadViewfinderAsync()
        {
            if (srtmIds.Count > 0)
            {
                while (srtmIds.Count > 0)
                {
                    SrtmId srtmId = srtmIds[0];
                    string url = "https://viewfinderpanoramas.org/dem3/" + srtmId.viewFinderSquare + ".zip";
                    string folderPath = viewfinderDir;
                    string tempFilePath = folderPath + @"\" + srtmId.viewFinderSquare + ".tmp";

                    string srtmZipFileName = deduceViewfinderZipFile(srtmId);
                    if (File.Exists(srtmZipFileName))
                    {
                        srtmIds.RemoveAt(0);
                        continue;
                    }
                    if (!Directory.Exists(viewfinderDir))
                    {
                        Directory.CreateDirectory(viewfinderDir);
                    }
                    CookieAwareWebClient webClient = null;
                    try
                    {
                        webClient = new CookieAwareWebClient();
                        await webClient.DownloadFileTaskAsync(new Uri(url), tempFilePath);
                        webClient.Dispose();
                        webClient = null;
                        if (File.Exists(tempFilePath))
                        {
                            if (File.Exists(srtmZipFileName)) File.Delete(srtmZipFileName);
                            File.Move(tempFilePath, srtmZipFileName);
                        }
                        srtmIds.RemoveAt(0);
                    }
                    catch (Exception)
                    {
                        if (webClient != null) webClient.Dispose();
                        if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
                        srtmIds.RemoveAt(0);
                    }
                }
            }
            mapper.markerFunctions.refreshMissingElevations();
        }

        public int getSrtmEle(SrtmId srtmId, PointLatLng position)
        {
            int alt = noData;
            // Same tile as the last read, so the zip is skipped and the grid already in memory is
            // read.
            if (cachedSrtmId.Equals(srtmId.id))
            {
                alt = readCachedStream(srtmId, position.Lat, position.Lng);
            }
            else
            {
                string srtmZipFileName = deduceSrtmZipFile(srtmId);
                try
                {
                    using (ZipArchive archive = ZipFile.Open(srtmZipFileName, ZipArchiveMode.Read))
                    {
                        // Tries the entry name from the id as it is, then the lower-case id.
                        ZipArchiveEntry fileEntry = archive.GetEntry($"{srtmId.id}.hgt");
                        if (fileEntry == null)
                            fileEntry = archive.GetEntry($"{srtmId.id.ToLower()}.hgt");
                        if (fileEntry != null)
                        {
                            using (Stream stream = fileEntry.Open())
                            {
                                // cachedSrtmId is set only after the read, so a missing entry
                                // leaves the cache key unchanged.
                                cachedMs = new MemoryStream();
                                stream.CopyTo(cachedMs);
                                alt = readCachedStream(srtmId, position.Lat, position.Lng);
                                cachedSrtmId = srtmId.id;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A missing or unreadable archive yields noData; the exception is not passed
                    // on.
                    alt = noData;
                }
            }
            // -32768 marks a void sample in the grid and is reported as noData.
            if (alt == -32768)
                alt = noData;
            return alt;
        }

        public int getViewfinderEle(SrtmId srtmId, PointLatLng position)
        {
            int alt = noData;
            if (cachedSrtmId.Equals(srtmId.id))
            {
                alt = readCachedStream(srtmId, position.Lat, position.Lng);
            }
            else
            {
                string srtmZipFileName = deduceViewfinderZipFile(srtmId);
                try
                {
                    string sq = srtmId.viewFinderSquare;
                    // A four-character square name loses its first character to form the folder
                    // name inside the archive.
                    if (sq.Length == 4) sq = sq.Substring(1);
                    using (ZipArchive archive = ZipFile.Open(srtmZipFileName, ZipArchiveMode.Read))
                    {
                        // The entry is looked up as folder/id.hgt, with the id as given.
                        ZipArchiveEntry fileEntry = archive.GetEntry($"{sq}/{srtmId.id}.hgt");
                        if (fileEntry != null)
                        {
                            using (Stream stream = fileEntry.Open())
                            {
                                cachedMs = new MemoryStream();
                                stream.CopyTo(cachedMs);
                                alt = readCachedStream(srtmId, position.Lat, position.Lng);
                                cachedSrtmId = srtmId.id;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    alt = noData;
                }
            }
            if (alt == -32768)
                alt = noData;
            return alt;
        }

        /// <summary>
        /// Converts a point to the byte offset of its sample in the cached tile and reads it; row 0
        /// is the tile's north edge, and columns run east from its west edge.
        /// </summary>
        private short readCachedStream(SrtmId srtmId, double lat, double lng)
        {
            // Step 1
            // Determine the lat and long of the file
            char[] latLon = srtmId.id.ToCharArray();
            char[] latChars = new char[2];
            latChars[0] = latLon[1];
            latChars[1] = latLon[2];
            // Characters 1–2 give the whole-degree latitude of the tile's south edge, negated for
            // S.
            double latVal = double.Parse(new string(latChars));
            if (latLon[0] == 'S' || latLon[0] == 's')
                latVal = -latVal;

            char[] longChars = new char[3];
            longChars[0] = latLon[4];
            longChars[1] = latLon[5];
            longChars[2] = latLon[6];
            // Characters 4–6 give the longitude of the west edge, negated for W.
            double longVal = double.Parse(new string(longChars));
            if (latLon[3] == 'W' || latLon[3] == 'w')
                longVal = -longVal;
            // A 3601-sample grid takes 3601*3601*2 = 25,934,402 bytes; any stream under 20,000,000
            // bytes is treated as a 1201-sample grid of 2,884,802 bytes.
            int arr = 3601;
            if (cachedMs.Length < 20000000)
                arr = 1201; // valid for viewfinder as well
            double reverseArr = 1d / arr;
            // step 2
            // calculate the distance from the true point to the file point
            // These are the increments required to find the values in the file
            double latFloat = (lat - latVal) / reverseArr;
            latFloat = arr - latFloat;
            // Abs works in both hemispheres because lng lies east of the west edge inside the
            // tile. For N51W002 at 51.25, -1.5 on a 3601 grid: row = floor(3601 - 900.25) = 2700,
            // column = floor(0.5*3601) = 1800.
            double lngFloat = Math.Abs(longVal - lng) / reverseArr;

            // Step 3
            // Calculate the file positions
            // The readings are 2 bytes per point and across the width and down the hieht of the file tile
            int latPos = (int)Math.Floor(latFloat);
            int lngPos = (int)Math.Floor(lngFloat);
            // Each sample takes 2 bytes and each row holds arr samples: row 2700, column 1800
            // gives 2700*7202 + 3600 = 19,449,000.
            int filePos = latPos * arr * 2 + lngPos * 2;

            return getEle(filePos);
        }

        private short getEle(int filePos)
        {
            short alt = 0;
            // Rewinds before seeking; the reader is created with leaveOpen set to true, so
            // disposing it does not close cachedMs for later calls.
            cachedMs.Position = 0;
            using (BinaryReader reader = new BinaryReader(cachedMs, System.Text.Encoding.UTF8, true))
            {
                reader.BaseStream.Seek(filePos, SeekOrigin.Begin);
                // Past the end of the stream this returns fewer than 2 bytes, and ReadInt16 then
                // returns 0.
                byte[] arr = reader.ReadBytes(2);
                alt = ReadInt16(arr);
            }
            return alt;
        }

        //Conversion method  
        public short ReadInt16(byte[] data)
        {
            // Grid samples are big-endian; reversing the caller's array in place gives the order
            // BitConverter expects on a little-endian host, so the bytes 0x01 0x2C read as 300.
            // Any exception, such as an array shorter than 2 bytes, yields 0.
            try
            {
                // Reverse the big-endian bytes
                Array.Reverse(data);
                // Return integer value of the first 2 bytes from the input array  
                return BitConverter.ToInt16(data, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        //Conversion method  
        public float ReadSingle(byte[] data)
        {
            // Reads the first four bytes in host byte order without reversing them; a null or
            // short array yields 0.
            try
            {
                // Return float value of the first 4 bytes from the input array  
                return BitConverter.ToSingle(data, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void CheckInternetConnectivity()
        {
            // The probe runs only when some network interface is up; otherwise internetAvailable
            // stays false for this object's lifetime.
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                using (var client = new WebClient())
                {
                    // Bypassing the cache and using no proxy means the result reflects a real
                    // round trip.
                    client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
                    client.Proxy = null;

                    client.OpenReadCompleted +=
                        new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);
                    // Any request that completes without an error counts as connectivity.
                    client.OpenReadAsync(new Uri("http://google.com/generate_204"));
                }
            }
        }

        void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // Only a successful response sets the flag and closes the result stream; an error
            // leaves the flag false.
            if (e.Error == null)
            {
                internetAvailable = true;
                e.Result.Close();
            }
        }
    }
}
