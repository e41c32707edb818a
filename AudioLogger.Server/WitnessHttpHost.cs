using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;
using AudioLogger.Common;
using System.Text.RegularExpressions;
using System.Globalization;
using DaldaRa;
using Galrovel.Common;
using AudioLogger.Server.Rebuild;

namespace AudioLogger.Server
{
    public class WitnessHttpHost
    {
        HttpListener listener;
        bool stopped = true;
        private Regex fileNameRegex = new Regex(@"audiologger_(?<SYear>\d{4})(?<SMonth>\d{2})(?<SDay>\d{2})-(?<SHour>\d{2})(?<SMinute>\d{2})(?<SSecond>\d{2})~(?:(?<EYear>\d{4})(?<EMonth>\d{2})(?<EDay>\d{2})-)?(?<EHour>\d{2})(?<EMinute>\d{2})(?<ESecond>\d{2})(-(?<BitsPerSample>16|24))?(-(?<SampleRate>192000|176400|96000|88200|64000|48000|44100|32000|22050|16000|11025|8000|6000))?(-(?<Mp3BitrateRate>32|40|48|56|64|80|96|112|128|160|192|224|256|320))?\.(?<Format>wav|mp3)", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private PersianCalendar persianCalendar = new PersianCalendar();

        public WitnessHttpHost(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + port.ToString() + "/");
        }

        public void Start()
        {
            stopped = false;
            listener.Start();
            ThreadPool.QueueUserWorkItem(StartListening);
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
        }

        private void StartListening(object obj)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop closes the listener under a waiting GetContext.
                    if (stopped)
                        return;
                    throw;
                }
                if (stopped)
                    return;
                ThreadPool.QueueUserWorkItem(ProcessRequest,context);
            }
        }

        private void ProcessRequest(object state)
        {

            HttpListenerContext context = state as HttpListenerContext;
            Stream stream = null;
            try
            {
                long byteOffset;
                long totalBytes;
                RecordFormat mediaFormat;

                #region Calculate the Audio Stream
                if (context.Request.Headers["range"] != null)
                {
                    //In case of partial request
                    string[] bytes = context.Request.Headers["range"].Split('-', '=');

                    //bytes[1]=Byte Offset
                    //bytes[2]=End Byte
                    byteOffset = long.Parse(bytes[1]);
                    stream = GetAudioStream(context,byteOffset,out mediaFormat);
                    if (stream == null)
                        //A Correponsing Error message is retrieved
                        return;

                    //Set the total bytes
                    if (bytes[2] == string.Empty)
                        totalBytes = stream.Length - byteOffset;
                    else
                        totalBytes = Math.Min( long.Parse(bytes[2]) + 1,stream.Length)-byteOffset;
                    context.Response.StatusCode = (int)HttpStatusCode.PartialContent;
                    context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", byteOffset, byteOffset + totalBytes - 1, stream.Length));
                }
                else
                {
                    byteOffset =0;
                    stream = GetAudioStream(context,0,out mediaFormat);
                    if (stream == null)
                        //A Correponsing Error message is retrieved
                        return;
                    
                    //Set The total Bytes
                    totalBytes = stream.Length;
                    
                }
                #endregion

                context.Response.ContentLength64 = totalBytes;
                context.Response.ContentType = "audio/" + (mediaFormat == RecordFormat.NativeWav ? "wav" : "mp3");
                context.Response.KeepAlive = true;

                //Copy the audio bytes into client request
                int read = 0;
                byte[] buffer = new byte[mediaFormat == RecordFormat.NativeWav ? 1024 * 1024 : 1024];
                long total = 0;

                while (true)
                {
                        read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, totalBytes - total));
                        total += read;
                        if (read == 0)
                    {
                        break;
                    }
                        context.Response.OutputStream.Write(buffer, 0, read);



                    if (total == totalBytes)
                    {
                        break;
                    }
                }

                //After completion of audio copy, response is closed 
                context.Response.Close();
            }
            catch (HttpListenerException)
            {
                //ListenerException happens when stream is appended only
            }
            catch (IOException)
            {
                //Mono reports a client gone mid-stream (a stopped rebuild) so; the headers are sent by then
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                context.Response.StatusDescription = "Audio Logger Server Encountered Error:" + ex.GetType().ToString() + "," + ex.Message.Replace("\r\n", " ");
                context.Response.Abort();
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        private Stream GetAudioStream(HttpListenerContext context, long byteOffset, out RecordFormat mediaFormat)
        {
            mediaFormat = RecordFormat.NativeWav;
            string[] segments = context.Request.Url.Segments;

            if (segments.Length > 2)
            {
                RejectRequest(context, "Invalid Url Segments.");
                return null;    
            }


            Match match = fileNameRegex.Match(segments[1]);
            if (!match.Success)
            {
                RejectRequest(context, "Invalid Url for audio logger server to create audio stream.");
                return null;
            }

            DateTime startdate =
                persianCalendar.ToDateTime(GetIntFromGroup(match, "SYear"),
                GetIntFromGroup(match, "SMonth"),
                GetIntFromGroup(match, "SDay"),
                GetIntFromGroup(match, "SHour"),
                GetIntFromGroup(match, "SMinute"),
                GetIntFromGroup(match, "SSecond"), 0);

            DateTime enddate;

            if (match.Groups["EYear"].Success)
            {
                enddate =
                    persianCalendar.ToDateTime(GetIntFromGroup(match, "EYear"),
                    GetIntFromGroup(match, "EMonth"),
                    GetIntFromGroup(match, "EDay"),
                    GetIntFromGroup(match, "EHour"),
                    GetIntFromGroup(match, "EMinute"),
                    GetIntFromGroup(match, "ESecond"), 0);
            }
            else
            {
                enddate = startdate.Date.Add(new TimeSpan(
                    GetIntFromGroup(match, "EHour"),
                    GetIntFromGroup(match, "EMinute"),
                    GetIntFromGroup(match, "ESecond")));
            }

            Recorder recorder = GetRequestedRecorder(context);
            if (recorder == null)
                return null;

            string format = match.Groups["Format"].Value;

            Timeline timeline = TimelineCache.GetTimeLine(recorder, startdate, enddate, Helpers.GetRebuildStrategy(recorder.Radio,startdate,enddate));

            switch (recorder.Radio.RecordFormat)
            {
                case RecordFormat.NativeWav:
                    //Get Requested Wave Gormat Type
                    int bytesPerSample;
                    if (match.Groups["BitsPerSample"].Success)
                        bytesPerSample = int.Parse(match.Groups["BitsPerSample"].Value) / 8;
                    else
                        bytesPerSample = 3;//default is 24 bit

                    int sampleRate;
                    if (match.Groups["SampleRate"].Success)
                        sampleRate = int.Parse(match.Groups["SampleRate"].Value);
                    else
                        sampleRate = 48000;//default is 48kHz


                    switch (format)
                    {
                        case "wav":
                            Stream ret = new WitnessWaveStream(timeline,bytesPerSample,recorder.Radio.Stereo);

                                if (sampleRate != 48000)
                                    ret = new ResampledStreamWrapper(sampleRate, ret);

                                ret.Seek(byteOffset, SeekOrigin.Begin);
                                mediaFormat = RecordFormat.NativeWav;
                            return ret;
                        case "mp3":
                            WaveFormat waveFormat = new WaveFormat((short)(recorder.Radio.Stereo?2:1), (short)(bytesPerSample*8), sampleRate);

                            Stream returnStream = new TimeLineStream(timeline.Sections, Helpers.GetWavSilenceStream(waveFormat));

                            if(sampleRate!=48000)
                            {
                                WaveFormat originalFormat = new WaveFormat(waveFormat.Channels, 24, 48000);
                                returnStream=new ResampledSampleStreamWrapper(originalFormat,new WaveFormat(waveFormat.Channels, 24, sampleRate),returnStream);
                            }

                            if (bytesPerSample == 2)
                            {
                                //Create a 16 bit Wav Stream from 24 bit wav stream
                                returnStream = new Wav24To16SampleStreamWrapper(returnStream);
                            }

                            Mp3ConversionSettings settings = new Mp3ConversionSettings();
                            settings.Bitrate = (Mp3ConversionSettings.Mp3Bitrate)(match.Groups["Mp3BitrateRate"].Success ? int.Parse(match.Groups["Mp3BitrateRate"].Value) : (int)Mp3ConversionSettings.Mp3Bitrate.Rate128);
                            settings.CopyRight = true;
                            settings.EncodeQuality = Mp3ConversionSettings.Mp3EncodeQuality.Normal;
                            settings.IsOriginal = false;
                            settings.KeepAllFreq = true;
                            mediaFormat = RecordFormat.Mp3;

                            return new WavToMp3StreamReader(returnStream, waveFormat, byteOffset, settings);
                            
                        default:
                            return null;
                    }

                case RecordFormat.Mp3:
                    switch (format)
                    {
                        case "wav":
                            RejectRequest(context, "The requested radio is recorded in Mp3 format and no Wav can be provided.");
                            return null;
                        case "mp3":
                            //Only native mp3s with native rate are supported.
                            Stream returnStream = new TimeLineStream(timeline.Sections,new Mp3SilenceStream(recorder.Radio.Mp3Settings,recorder.Radio.Stereo));
                            returnStream.Seek(byteOffset, SeekOrigin.Begin);
                            mediaFormat = RecordFormat.Mp3;
                            return returnStream;
                        default:
                            return null;
                    }
                default:
                    return null;
            }

        }

        private int GetIntFromGroup(Match match,string groupName)
        {
            return int.Parse(match.Groups[groupName].Value);
        }
        private static void RejectRequest(HttpListenerContext context, string description)
        {
            context.Response.StatusCode = (int)HttpStatusCode.NotAcceptable;
            context.Response.StatusDescription = description;
            context.Response.Close();
        }

        private Recorder GetRequestedRecorder(HttpListenerContext context)
        {
            if (context.Request.QueryString["RadioID"] == null)
            {
                RejectRequest(context, "No RadioID was queried.");
                return null;
            }

            int radioID;
            if (!int.TryParse(context.Request.QueryString["RadioID"], out radioID))
            {
                RejectRequest(context, "Invalid Id for radio.");
                return null;
            }

            Radio r = new RadiosService().GetAllRadios().FirstOrDefault(t => t.ID == radioID);
            if (r == null)
            {
                RejectRequest(context, "No such radio found.");
                return null;
            }
            Recorder recorder = Recorder.GetRecorder(r,false);
            if (recorder == null)
            {
                RejectRequest(context, string.Format("No Recorder is association with the radio:{0} in rinf file.", radioID));
                return null;
            }

            return recorder;
        }
    }
}
