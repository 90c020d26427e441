/*
 * Sends an activation request over a TCP connection whose connect has already begun, reads the
 * server's reply and maps it to an ActivationStatus. The file also provides a dialog-driven
 * activation entry point and a byte-array comparison helper. ReceiveResponse waits for the
 * connect, then builds a caret-separated request from the local address, the license details and
 * ChunkSize. It encrypts the request with the machine id and writes it followed by an end marker,
 * then polls until the reply carries that marker. The reply counts as success only when it
 * decrypts to the same license-details text that was sent.
 */
using LogicNP.CryptoLicensing;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Licensing3;
using nu;

namespace Licensing4
{
    internal partial class ActivationLicense : CryptoLicense
    {
        /// <summary>
        /// Returns ConnectionFailed unless a complete reply arrives and is recognised; every
        /// exception is logged and swallowed, so callers only ever see a status.
        /// </summary>
        private ActivationStatus ReceiveResponse(
            IAsyncResult result,
            TcpClient client)
        {
            // The default covers a connect timeout, a disconnected socket, an incomplete reply and
            // every caught exception.
            ActivationStatus status = ActivationStatus.ConnectionFailed;
            int timeoutSeconds = 20;
            // The handle is taken before the try so that the finally block can close it even when
            // the wait itself throws.
            WaitHandle waitHandle = (WaitHandle)GetAsyncWaitHandle(result);
            try
            {
                WriteLog((string)GetResourceString(172686));
                // Waits up to 20 seconds for the connect; on timeout the client is closed and the
                // thrown TimeoutException is caught below, leaving ConnectionFailed.
                if (!WaitOneHandle(GetAsyncWaitHandle(result), SecondsToTimeSpan(timeoutSeconds), false))
                {
                    CloseTcpClient(client);
                    throw new TimeoutException((string)GetResourceString(172790));
                }

                if (!IsTcpConnected(client))
                {
                    WriteLog((string)GetResourceString(173850));
                    return status;
                }

                WriteLog((string)GetResourceString(172888));
                NetworkStream stream = (NetworkStream)GetTcpStream(client);
                WriteLog((string)GetResourceString(172968));
                StringBuilder request = new StringBuilder();
                char separator = '^';
                // The request starts with a family tag chosen by whether the local address is
                // IPv4, followed by that address, giving the shape tag^address^details^ChunkSize.
                IPAddress address = (GetLocalEndPoint(GetTcpClientSocket(client)) as IPEndPoint).Address;
                if (GetAddressFamily(address) == AddressFamily.InterNetwork)
                {
                    AppendText(request, GetResourceString(75062));
                    request.Append(separator);
                    AppendText(request, address.ToString());
                }
                else
                {
                    request.Append((string)GetResourceString(75068));
                    AppendChar(request, separator);
                    request.Append(address.ToString());
                }

                // The same details text is compared with the decrypted reply further down, so both
                // uses must come from this one object.
                LicenseDetails details = new LicenseDetails(this);
                AppendChar(request, separator);
                AppendText(request, GetNetworkText(details));
                request.Append(separator);
                AppendInt(request, ChunkSize);
                WriteLog((string)ConcatStrings(GetResourceString(173016), request.ToString()));

                byte[] iv;
                // The machine id is the encryption key, so the server must be able to derive the
                // same key; the IV is only logged here.
                string encrypted = CryptoHelper.Encrypt(request.ToString(), GetMachineId(), out iv);
                string ivText = iv != null
                    ? ((string)ToHexString(iv)).Replace((string)GetResourceString(58902), string.Empty)
                    : (string)GetResourceString(125584);
                WriteLog(string.Concat((string)GetResourceString(173026), ivText));

                WriteLog((string)ConcatStrings(GetResourceString(173036), encrypted));
                // The resource string appended after the ciphertext serves as the end marker, and
                // the receive loop looks for that same marker in the reply.
                byte[] requestBytes = ((Encoding)GetAsciiEncoding()).GetBytes((string)ConcatStrings(encrypted, GetResourceString(171848)));
                WriteLog((string)ConcatStrings(GetResourceString(173046), ReplaceText(ToHexString(requestBytes), GetResourceString(58902), string.Empty)));
                WriteStream(stream, requestBytes, 0, requestBytes.Length);
                WriteLog((string)GetResourceString(173056));
                stream.Flush();
                WriteLog((string)GetResourceString(173118));

                // Sets a 5000 ms timeout for each read in addition to the polling budget below.
                SetReceiveTimeout(client, 5000);
                byte[] buffer = new byte[1024];
                StringBuilder response = new StringBuilder();
                StringBuilder received = new StringBuilder();
                bool complete = false;
                int totalBytes = 0;
                // Idle polls cost 200 ms each against a 5000 ms budget, so at most 25 empty polls
                // happen before giving up.
                int pollInterval = 200;
                int maxWait = 5000;
                int waited = 0;
                try
                {
                    while (waited < maxWait)
                    {
                        if (!IsDataAvailable(stream))
                        {
                            WriteLog((string)GetResourceString(173394));
                            waited += pollInterval;
                            SleepThread(pollInterval);
                            continue;
                        }

                        int bytesRead = ReadStream(stream, buffer, 0, buffer.Length);
                        totalBytes += bytesRead;
                        WriteLog((string)FormatString(GetResourceString(173164), bytesRead));
                        // A zero-byte read is treated like an idle poll rather than as the
                        // connection closing.
                        if (bytesRead <= 0)
                        {
                            WriteLog((string)GetResourceString(173488));
                            WriteLog((string)GetResourceString(173394));
                            waited += pollInterval;
                            Thread.Sleep(pollInterval);
                            continue;
                        }

                        string hex = (string)ReplaceText(BitConverter.ToString(buffer, 0, bytesRead), GetResourceString(58902), string.Empty);
                        received.Append(hex);
                        try
                        {
                            // An empty decode is forced into the catch, which stops the loop with
                            // complete still false and logs the raw hex.
                            string text = (string)DecodeBytes(GetAsciiEncoding(), buffer, 0, bytesRead);
                            if (GetStringLength(text) == 0)
                            {
                                throw new ArgumentException();
                            }

                            AppendText(response, text);
                        }
                        catch (Exception)
                        {
                            WriteLog((string)FormatString(GetResourceString(173220), hex));
                            break;
                        }

                        WriteLog((string)FormatString(GetResourceString(173278), response.ToString()));
                        if (ContainsText(response.ToString(), GetResourceString(171848)))
                        {
                            complete = true;
                            break;
                        }

                        // Until 44 bytes have arrived the loop keeps reading without spending wait
                        // budget, so a short reply can only finish through the marker.
                        if (totalBytes < 44)
                        {
                            continue;
                        }

                        WriteLog((string)GetResourceString(173338));
                        WriteLog((string)GetResourceString(173394));
                        waited += pollInterval;
                        Thread.Sleep(pollInterval);
                        // Once 44 or more bytes have arrived without a marker, a single 200 ms
                        // pause that brings no further data is accepted as the end of the reply.
                        if (!stream.DataAvailable)
                        {
                            WriteLog((string)GetResourceString(173430));
                            complete = true;
                            break;
                        }
                    }
                }
                catch
                {
                    // Any read error leaves complete false, so the status stays ConnectionFailed
                    // while the hex gathered so far is logged.
                    WriteLog((string)GetResourceString(173542));
                    WriteLog(string.Format((string)GetResourceString(173668), (object)received));
                }

                if (complete)
                {
                    WriteLog(string.Concat((string)GetResourceString(173708), response.ToString()));
                    // The marker is removed before the reply is interpreted; a remaining reply
                    // longer than one character is treated as ciphertext.
                    string answer = (string)ReplaceText(response.ToString(), GetResourceString(171848), string.Empty);
                    if (answer.Length > 1)
                    {
                        string decrypted = CryptoHelper.Decrypt(answer, GetMachineId());
                        WriteLog(string.Concat((string)GetResourceString(173718), decrypted));
                        // Success needs the decrypted text to equal the details that were sent; a
                        // reply that decrypts to anything else gives InvalidResponse.
                        status = EqualStrings(decrypted, GetNetworkText(details))
                            ? ActivationStatus.Success
                            : ActivationStatus.InvalidResponse;
                    }
                    else if (EqualStrings(answer, GetResourceString(47272)))
                    {
                        status = ActivationStatus.Rejected;
                    }
                    else if (EqualStrings(answer, GetResourceString(75044)))
                    {
                        status = ActivationStatus.Denied;
                    }
                }
                else
                {
                    WriteLog((string)GetResourceString(173728));
                    WriteLog((string)FormatString(GetResourceString(173668), received));
                }

                // The connect is ended only after a reply has been processed; the early return and
                // the exception paths skip this call.
                EndConnect2(client, result);
            }
            catch (TimeoutException ex)
            {
                WriteLog((string)GetResourceString(173912));
                LogException(ex);
            }
            catch (IOException ex)
            {
                WriteLog((string)GetResourceString(173952));
                LogException(ex);
            }
            catch (Exception ex)
            {
                WriteLog((string)GetResourceString(173982));
                LogException(ex);
            }
            finally
            {
                CloseWaitHandle(waitHandle);
            }

            return status;
        }

        /// <summary>
        /// Returns false only when no license key is stored; otherwise it returns true whether or
        /// not activation succeeded.
        /// </summary>
        internal bool ActivateWithDialog(
            IWin32Window owner,
            bool silent)
        {
            LoadLicenseKey();
            if (IsNullOrEmptyString(LicenseKey))
            {
                return false;
            }

            string message;
            string details;
            // TryActivate is given the loaded key; on success the stored key is removed, so a
            // later call returns false.
            if (TryActivate(null, silent, owner, (string)LicenseKey, out message, out details))
            {
                RemoveLicenseKey();
            }
            else if (!silent)
            {
                // On failure the message and details are shown to the owner window unless silent
                // was requested.
                RunTaskSet(owner, message, details, GetLicenseOwner());
            }

            return true;
        }

        /// <summary>
        /// Compares the lengths first and then each byte, returning at the first difference; both
        /// arguments are cast to arrays, so non-array or null input throws.
        /// </summary>
        private static bool ByteArraysEqual(
            object b1,
            object b2)
        {
            if (((Array)b1).Length != ((Array)b2).Length)
            {
                return false;
            }

            for (int index = 0; index < ((Array)b1).Length; index++)
            {
                if (((byte[])b1)[index] != ((byte[])b2)[index])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
