/*
 * Resolves the computer's dnshostname through DNS at report time and returns one address of the
 * requested family as text. A missing or empty host name, no matching address or a SocketException
 * from the lookup all give an empty string. Other exceptions reach the caller. No result is
 * cached, so every record costs a lookup.
 */
using ADFastReporter.Core;
using System.DirectoryServices;
using System.Net;
using System.Net.Sockets;

namespace ADFastReporter.Models.ReportFields
{
    public static class IPReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.IP_V4:
                    if (value.Properties.Contains("dnshostname"))
                    {
                        var dnsHostname = Convert.ToString(value.Properties["dnshostname"][0]);
                        // An empty dnshostname returns early rather than asking DNS to resolve an
                        // empty name.
                        if (string.IsNullOrEmpty(dnsHostname))
                        {
                            return string.Empty;
                        }

                        try
                        {
                            // Returns the first IPv4 address in the order the resolver lists them,
                            // so a host with several addresses shows only one.
                            foreach (var address in Dns.GetHostEntry(dnsHostname).AddressList)
                            {
                                var ipVal = address;
                                if (ipVal.AddressFamily == AddressFamily.InterNetwork && !(ipVal.IsIPv6LinkLocal) && !(ipVal.IsIPv6SiteLocal))
                                {
                                    return ipVal.ToString();
                                }
                            }

                            return string.Empty;
                        }
                        catch (SocketException)
                        {
                            return String.Empty;
                        }
                    }
                    else
                    {
                        return String.Empty;
                    }
                case FieldDataTypes.IP_V6:
                    if (value.Properties.Contains("dnshostname"))
                    {
                        var dnsHostname = Convert.ToString(value.Properties["dnshostname"][0]);
                        if (string.IsNullOrEmpty(dnsHostname))
                        {
                            return string.Empty;
                        }

                        try
                        {
                            foreach (var address in Dns.GetHostEntry(dnsHostname).AddressList)
                            {
                                var ipVal = address;
                                // Takes the first IPv6 address of any scope, link-local included,
                                // since no scope filter is applied here.
                                if (ipVal.AddressFamily == AddressFamily.InterNetworkV6)
                                {
                                    return ipVal.ToString();
                                }
                            }

                            return string.Empty;
                        }
                        catch (SocketException)
                        {
                            return String.Empty;
                        }
                    }
                    else
                    {
                        return String.Empty;
                    }
                default:
                    // Data types other than IP_V4 and IP_V6 are rejected with an
                    // ArgumentException.
                    throw new ArgumentException("Unknown data type for IPReportField field. DataType = " + field.DataType.ToString());
            }
        }
    }
}
