/*
 * Enumerates DNS protocol codes: record classes, header opcodes, response codes and record types.
 * The numeric values are the codes carried in DNS messages, so raw message fields can be cast to
 * these enums directly.
 */
namespace EvbeDex.DNS.DNSLib
{
    public enum DnsClass
    {
        IN = 1,
        CS = 2,
        CH = 3,
        HS = 4
    }

    public enum DnsOpCode
    {
        Query = 0,
        IQuery = 1,
        Status = 2
    }

    public enum DnsResponseCode
    {
        NoError = 0,
        FormatError = 1,
        ServerFailure = 2,
        NameError = 3,
        NotImplemented = 4,
        Refused = 5
    }

    /// <summary>
    /// QueryType repeats every ResourceRecordType value and adds the query-only codes 252 to 255.
    /// </summary>
    public enum QueryType
    {
        A = 1,
        NS = 2,
        MD = 3,
        MF = 4,
        CName = 5,
        SOA = 6,
        MB = 7,
        MG = 8,
        MR = 9,
        NULL = 10,
        WKS = 11,
        PTR = 12,
        HINFO = 13,
        MINFO = 14,
        MX = 15,
        TXT = 16,
        AXFR = 252,
        MAILB = 253,
        MAILA = 254,
        ALL = 255
    }

    public enum ResourceRecordType
    {
        A = 1,
        NS = 2,
        MD = 3,
        MF = 4,
        CName = 5,
        SOA = 6,
        MB = 7,
        MG = 8,
        MR = 9,
        NULL = 10,
        WKS = 11,
        PTR = 12,
        HINFO = 13,
        MINFO = 14,
        MX = 15,
        TXT = 16
    }
}
