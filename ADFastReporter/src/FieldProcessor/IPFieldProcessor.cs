/*
 * Resolves an object's dnshostname through DNS and returns the first IPv4 or IPv6 address as a
 * string, depending on the field's data type. A missing or empty host name, a failed lookup, or a
 * host with no address of the wanted family each give an empty string. Any other data type throws
 * ArgumentException.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ADFastReporter.FieldProcessor
{
    public class IPFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            object ipvalue;
            string dnsHostName;
            // Both branches take the same steps and differ only in the address-family filter.
            switch (field.DataType)
            {
                case FieldDataTypes.IP_V4:
                    {
                        if (value.Properties.Contains("dnshostname"))
                        {
                            // Only the first value of the attribute is used.
                            dnsHostName = Convert.ToString(value.Properties["dnshostname"][0]);
                            if (string.IsNullOrEmpty(dnsHostName))
                                return string.Empty;
                            try
                            {
                                // Preset so the result stays empty when no resolved address passes
                                // the filter.
                                ipvalue = string.Empty;
                                foreach (var ip in Dns.GetHostEntry(dnsHostName).AddressList.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork && !ip.IsIPv6LinkLocal && !ip.IsIPv6SiteLocal))
                                {
                                    ipvalue = ip.ToString();
                                    break;
                                }
                            }
                            catch (SocketException)
                            {
                                // Only socket errors, such as an unknown host, become an empty
                                // value. Other exceptions reach the caller.
                                ipvalue = string.Empty;
                            }
                        }
                        else
                            return string.Empty;
                        break;
                    }
                case FieldDataTypes.IP_V6:
                    {
                        if (value.Properties.Contains("dnshostname"))
                        {
                            dnsHostName = Convert.ToString(value.Properties["dnshostname"][0]);
                            if (string.IsNullOrEmpty(dnsHostName))
                                return string.Empty;
                            try
                            {
                                ipvalue = string.Empty;
                                // Any InterNetworkV6 address counts, so the first one listed is
                                // returned.
                                foreach (var ip in Dns.GetHostEntry(dnsHostName).AddressList.Where(ip => ip.AddressFamily == AddressFamily.InterNetworkV6))
                                {
                                    ipvalue = ip.ToString();
                                    break;
                                }
                            }
                            catch (SocketException)
                            {
                                ipvalue = string.Empty;
                            }
                        }
                        else
                            return string.Empty;
                        break;
                    }
                default:
                    throw new ArgumentException("Unknown data type for IPReportField field. DataType = " + field.DataType.ToString());
            }
            return ipvalue;
        }
    }
}
