/*
 * Keeps a framed connection to a server, opened with an HTTP upgrade, and reconnects after a
 * growing delay when it drops. Start begins a chain of asynchronous callbacks: ConnectFinished,
 * WriteHttpUpgradeFinished, then HttpResponseFinished, whose 101 response makes the client
 * CONNECTED. From then on ReadSomething loops, decoding frames into the input queue that callers
 * drain with PollNextFrame. SendRequest and SendNotification queue outgoing frames and keep only
 * the newest few for resending after a reconnect. locker guards all shared state, and each
 * callback ignores results whose AsyncState is no longer the current connection.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Text;

namespace BottleClient
{
    public class BottleClient
    {
        private readonly static TraceSource trace = new TraceSource("BottleClient");

        /// <summary>
        /// Milliseconds from sending the upgrade request until Connected disarms the timer.
        /// </summary>
        private const int HTTP_TIMEOUT = 10000;
        /// <summary>
        /// Restarted on each write while any request awaits its reply.
        /// </summary>
        private const int REQUEST_TIMEOUT = 30000;
        /// <summary>
        /// Counts consecutive failures; Connected resets the count to zero.
        /// </summary>
        private const int MAX_RETRIES = 10;
        /// <summary>
        /// The delay grows linearly, so retry n waits n seconds, 1 to 10 seconds over the 10
        /// retries.
        /// </summary>
        private const int RETRY_SLEEP = 1000;
        /// <summary>
        /// Only the newest two frames stay queued for writing or resending.
        /// </summary>
        private const int OUTPUT_BUFFER_SIZE = 2;

        public enum State
        {
            IDLE,
            CONNECTING,
            CONNECTED,
            ERROR
        }

        private readonly object locker = new object();

        private readonly string host;
        private readonly ushort port;
        private readonly bool encrypted;
        private readonly byte[][] certificatePins;

        /// <summary>
        /// Shared by the handshake response and the frames that follow; inputBufferOffset counts
        /// the valid bytes at its start. It holds 1048575 bytes.
        /// </summary>
        private readonly byte[] inputBuffer;
        private BottleConnection connection = null;
        private int inputBufferOffset;

        private readonly FrameCodec codec;
        /// <summary>
        /// Null until the first successful upgrade; after that it is sent to resume the session,
        /// and each later upgrade must return the same value.
        /// </summary>
        private string session = null;
        private int lastSeqReceived;

        private int retry = 0;

        private State state;
        private readonly Queue<Frame> outputQueue;
        /// <summary>
        /// Queued frames at the tail that have not been written on the current connection.
        /// </summary>
        private int unsentFrames = 0;

        private readonly Queue<Frame> inputQueue;

        private int sequenceNoGen = 0;

        private System.Threading.Timer timer = null;
        /// <summary>
        /// Frames with a nonzero requestNo that have been sent but have had no reply yet.
        /// </summary>
        private int inFlightRequests = 0;

        public BottleClient(String host, ushort port, bool encrypted, byte[][] certificatePins)
        {
            this.host = host;
            this.port = port;
            this.encrypted = encrypted;
            this.certificatePins = certificatePins;

            this.inputBuffer = new byte[1024 * 1024 - 1];
            this.inputBufferOffset = 0;

            this.codec = new FrameCodec();

            this.outputQueue = new Queue<Frame>();
            this.inputQueue = new Queue<Frame>();
        }

        private void DisarmTimeout()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
        
        /// <summary>
        /// A period of 0 makes the timer fire once, and replacing it keeps one pending callback at
        /// most.
        /// </summary>
        private void ArmTimeout(TimerCallback callback, int ms)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            timer = new System.Threading.Timer(callback, null, ms, 0);
        }

        /**
         * Called with lock held.
         * @param frame
         */
        private void WriteFrame(Frame frame)
        {
            outputQueue.Enqueue(frame);
            if (state != State.CONNECTED)
            {
                ++unsentFrames;
            }
            // Unsent frames are always at the tail, so a dropped head frame was unsent only if
            // unsentFrames exceeds what remains. For example, 3 unsent frames trimmed to 2 gives 3
            // > 2, so unsentFrames drops to 2.
            while (outputQueue.Count > OUTPUT_BUFFER_SIZE)
            {
                Frame dropped = outputQueue.Dequeue();
                // A dropped frame that was never written gets no reply.
                if (unsentFrames > outputQueue.Count)
                {
                    --unsentFrames;
                    if (dropped.requestNo != 0)
                    {
                        --inFlightRequests;
                    }
                }
            }

            // The new frame is counted after trimming, so the trimming step never undoes its
            // count.
            if (frame.requestNo != 0)
            {
                ++inFlightRequests;
            }

            if (state == State.CONNECTED)
            {
                byte[] frameBytes = codec.Encode(frame);
                // No write callback is passed, so this method does not observe the write's
                // completion.
                connection.Stream.BeginWrite(frameBytes, 0, frameBytes.Length, null, null);
                if (inFlightRequests > 0)
                {
                    ArmTimeout(TimeoutCallback, REQUEST_TIMEOUT);
                }
            }
        }

        /**
         * Called with lock held.
         */
        private void Resend()
        {
            // Every queued frame is written again, and the queue is kept, so a later reconnect
            // resends the same frames.
            unsentFrames = 0;
            if (outputQueue.Count > 0)
            {
                foreach (Frame frame in outputQueue)
                {
                    byte[] frameBytes = codec.Encode(frame);
                    connection.Stream.BeginWrite(frameBytes, 0, frameBytes.Length, null, null);
                }
                if (inFlightRequests > 0)
                {
                    ArmTimeout(TimeoutCallback, REQUEST_TIMEOUT);
                }
            }
        }

        /**
         * Called with lock held.
         * @param frame
         */
        private void FrameReceived(Frame frame)
        {
            // Remembered so that a reconnect can report it in the upgrade request.
            lastSeqReceived = frame.sequenceNo;

            if (frame.requestNo != 0)
            {
                --inFlightRequests;
            }

            // More replies than counted requests puts the client into ERROR.
            if (inFlightRequests < 0)
            {
                Fail();
            }

            if (inFlightRequests == 0)
            {
                DisarmTimeout();
            }
            
            inputQueue.Enqueue(frame);
        }

        /**
         * Called with lock held
         */
        private void Reset()
        {
            // Clears the timer, connection and buffered input but leaves state for the caller to
            // set.
            DisarmTimeout();
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
            inputBufferOffset = 0;
        }

        /**
         * Called with lock helt.
         */
        private void Connected()
        {
            DisarmTimeout();
            retry = 0;
            state = State.CONNECTED;

            // Queued frames go out first; reading then appends after any bytes left over from the
            // handshake response.
            Resend();
            TryToReadSomething();
        }

        /**
         * Called with lock held
         */
        private void RetryOrFail()
        {
            // The 11th consecutive failure gives up; before that, the third failure for example
            // waits 3000 ms while the state is CONNECTING.
            if (++retry > MAX_RETRIES)
            {
                Fail();
            }
            else
            {
                Reset();
                state = State.CONNECTING;
                ArmTimeout(RetryConnection, RETRY_SLEEP * retry);
            }
        }

        /// <summary>
        /// Runs on the timer; the new connection replaces the old one, so callbacks tagged with the
        /// old one are ignored.
        /// </summary>
        private void RetryConnection(Object o)
        {
            lock (locker)
            {
                connection = new BottleConnection(host, port, encrypted, certificatePins);
                connection.BeginConnect(ConnectFinished, connection);
            }
        }

        /**
         * Called with lock held
         */
        private void Fail()
        {
            // Queued outgoing frames are discarded, and Start accepts only IDLE, so an ERROR
            // client cannot start again.
            Reset();
            state = State.ERROR;
            outputQueue.Clear();
        }

        public State GetState()
        {
            lock (locker)
            {
                return this.state;
            }
        }

        public void Start()
        {
            lock (locker)
            {
                // A client can be started only once, from IDLE.
                if (state != State.IDLE)
                {
                    throw new ArgumentException();
                }

                state = State.CONNECTING;
                connection = new BottleConnection(host, port, encrypted, certificatePins);
                connection.BeginConnect(this.ConnectFinished, connection);
            }
        }

        public void Dispose()
        {
            Fail();
        }

        public void SendRequest(int code, int requestNo, byte[] payload)
        {
            lock (locker)
            {
                // Sequence numbers start at 1 and rise with every frame of either kind; a
                // requestNo of 0 would be counted as a notification.
                WriteFrame(new Frame(code, ++sequenceNoGen, requestNo, payload));
            }
        }

        public void SendNotification(int code, byte[] payload)
        {
            lock (locker)
            {
                WriteFrame(new Frame(code, ++sequenceNoGen, 0, payload));
            }
        }

        public Frame PollNextFrame()
        {
            lock (locker)
            {
                try
                {
                    // An empty queue makes Dequeue throw, which becomes null, so polling never
                    // blocks.
                    return inputQueue.Dequeue();
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        private void ConnectFinished(IAsyncResult ar)
        {
            lock (locker)
            {
                // A result from a connection that has since been replaced or reset is ignored.
                if (!ReferenceEquals(ar.AsyncState, connection))
                {
                    return;
                }
                try
                {
                    connection.EndConnect(ar);
                }
                catch (Exception)
                {
                    RetryOrFail();
                    return;
                }
                this.WriteHttpUpgrade();
            }
        }

        private void WriteHttpUpgrade()
        {
            HttpRequest req = new HttpRequest("GET", "/");
            req.setHeader("host", host);
            req.setHeader("connection", "upgrade");
            req.setHeader("upgrade", "bottle");
            // On a reconnect the session and last received sequence let the server resume where it
            // stopped.
            if (session != null)
            {
                req.setHeader("bottle-session", session);
                req.setHeader("bottle-last-seq-received", lastSeqReceived.ToString());
            }
            byte[] reqBytes = req.FormatBytes();
            connection.Stream.BeginWrite(reqBytes, 0, reqBytes.Length, WriteHttpUpgradeFinished, connection);
            // This timer covers the whole handshake; if it fires, TimeoutCallback retries.
            this.ArmTimeout(TimeoutCallback, HTTP_TIMEOUT);
        }

        private void WriteHttpUpgradeFinished(IAsyncResult ar)
        {
            lock (locker)
            {
                if (!ReferenceEquals(ar.AsyncState, connection))
                {
                    return;
                }
                try
                {
                    connection.Stream.EndWrite(ar);
                }
                catch (Exception)
                {
                    RetryOrFail();
                    return;
                }
                this.ReadHttpResponse();
            }
        }

        private void ReadHttpResponse()
        {
            connection.Stream.BeginRead(inputBuffer, inputBufferOffset, inputBuffer.Length - inputBufferOffset, HttpResponseFinished, connection);
        }

        private void HttpResponseFinished(IAsyncResult ar)
        {
            lock (locker)
            {
                if (!ReferenceEquals(ar.AsyncState, connection))
                {
                    return;
                }
                try
                {
                    int len = connection.Stream.EndRead(ar);
                    inputBufferOffset += len;
                    // A read of zero bytes means the peer closed the stream.
                    if (len == 0)
                    {
                        RetryOrFail();
                        return;
                    }
                }
                catch (Exception)
                {
                    RetryOrFail();
                    return;
                }
                // A full buffer without a blank line is treated as a failed handshake.
                if (inputBufferOffset == inputBuffer.Length)
                {
                    RetryOrFail();
                    return;
                }

                string response = Encoding.UTF8.GetString(inputBuffer, 0, inputBufferOffset);
                int headerEnd = response.IndexOf("\r\n\r\n", StringComparison.Ordinal);

                // The header is complete once the data contains a blank line. Otherwise
                // reading continues after the bytes already received.
                if (headerEnd >= 0)
                {
                    string header = response.Substring(0, headerEnd + 4);
                    HttpResponse res = HttpResponse.Parse(header);
                    if (res != null)
                    {
                        // The status line and both headers must match exactly, and the header
                        // names are looked up in lower case.
                        if ("HTTP/1.1 101 Switching Protocols".Equals(res.ResponseLine) && "upgrade".Equals(res.getHeader("connection")) && "bottle".Equals(res.getHeader("upgrade")))
                        {
                            string reqSession = res.getHeader("bottle-session");
                            // A session different from the one held, including a missing one, ends
                            // in ERROR rather than a retry.
                            if (session != null && reqSession != session)
                            {
                                this.Fail();
                                return;
                            }
                            session = reqSession;
                            // Bytes after the header already belong to the first frames.
                            int headerLength = Encoding.UTF8.GetByteCount(header);
                            // For example, a 120-byte header among 150 received bytes leaves 30
                            // bytes moved to the start.
                            inputBufferOffset -= headerLength;
                            Array.Copy(inputBuffer, headerLength, inputBuffer, 0, inputBufferOffset);
                            Connected();
                        }
                        // Any other status stops reading, and the handshake timer still armed then
                        // triggers a retry.
                        if ("HTTP/1.1 400 Bad Request".Equals(res.ResponseLine))
                        {
                            this.Fail();
                        }
                    }
                    else
                    {
                        // A header that cannot be parsed counts as a failed attempt.
                        RetryOrFail();
                    }
                }
                else
                {
                    this.ReadHttpResponse();
                }
            }
        }

        private void TryToReadSomething()
        {
            connection.Stream.BeginRead(inputBuffer, inputBufferOffset, inputBuffer.Length - inputBufferOffset, ReadSomething, connection);
        }

        private void ReadSomething(IAsyncResult ar)
        {
            lock (locker)
            {
                if (!ReferenceEquals(ar.AsyncState, connection))
                {
                    return;
                }
                try
                {
                    int len = connection.Stream.EndRead(ar);
                    inputBufferOffset += len;
                    if (len == 0)
                    {
                        RetryOrFail();
                        return;
                    }
                }
                catch (Exception)
                {
                    RetryOrFail();
                    return;
                }
                // Decodes every complete frame, then moves the leftover bytes to the front; for
                // example, 100 buffered bytes with a 60-byte frame leaves 40.
                while (codec.CanDecode(inputBuffer, inputBufferOffset))
                {
                    int decoded;
                    Frame frame = codec.Decode(inputBuffer, inputBufferOffset, out decoded);
                    if (decoded == inputBufferOffset)
                    {
                        inputBufferOffset = 0;
                    }
                    else
                    {
                        Array.Copy(inputBuffer, decoded, inputBuffer, 0, inputBufferOffset - decoded);
                        inputBufferOffset -= decoded;
                    }
                    FrameReceived(frame);
                }
                // FrameReceived may have failed the client, so reading continues only while
                // CONNECTED.
                if (state == State.CONNECTED)
                {
                    TryToReadSomething();
                }
            }
        }

        /// <summary>
        /// Both handshake and request timeouts reconnect, and each one counts toward MAX_RETRIES.
        /// </summary>
        private void TimeoutCallback(Object o)
        {
            lock (locker)
            {
                RetryOrFail();
            }
        }
    }
}
