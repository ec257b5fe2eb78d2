// Stand-in for the data types of the BgLink file service, in the shapes that the facade reads.
// The stand-in's store keeps them as XML (XmlSerializer), so their property names are the store's
// element names.
using System;
using System.Collections.Generic;

namespace BgLink2APIInternal.BgLinkService
{
    public class UserRights
    {
        public string UserName { get; set; }
        public string CivicNumber { get; set; }
        public Role[] Roles { get; set; }
    }

    public class Role
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Product[] Products { get; set; }
    }

    public enum ProductType { Payment, AccountReport }

    public class Product
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public ProductType Type { get; set; }
        public Customer[] Customers { get; set; }
    }

    public class Customer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public BgNumber[] BgNumbers { get; set; }
    }

    public class BgNumber
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Hclnr { get; set; }
        public bool IsDefault { get; set; }
        public bool IsServiceBureauAttest { get; set; }
    }

    public enum FileStatusType { WAITING_FOR_SIGNATURE, SIGNED, DELIVERED }

    public class FileStatusCode
    {
        public FileStatusType FileStatus { get; set; }
    }

    public class FileInfo
    {
        public long FileId { get; set; }
        public string CustomerNumber { get; set; }
        public Product Product { get; set; }
        public bool IsTestFile { get; set; }
        public FileStatusCode StatusCode { get; set; }
        public DateTime DeliveryDateTime { get; set; }
        public bool IsDownloadable { get; set; }
    }

    /// <summary>A file that the bank has for the user to fetch.</summary>
    public class FileInfoResult : FileInfo
    {
    }

    public class FileInfoProcessed : FileInfo
    {
        public decimal TotalFileAmount { get; set; }
    }

    public class FileInfoWaiting : FileInfo
    {
        public int SignaturesRequested { get; set; }
        public int SignaturesPerformed { get; set; }
        public SignatureInfo SignerInfo { get; set; }
        public SignatureInfo NonSignerInfo { get; set; }
        public SignatureInfo[] SignersInfo { get; set; }
        public FileSummaryRow[] FileSummaryRows { get; set; }
    }

    public class SignatureInfo
    {
        public DateTime SignedDate { get; set; }
        public Person Person { get; set; }
    }

    public class Person
    {
        public string Name { get; set; }
        public string CivicNumber { get; set; }
    }

    public class FileSummaryRow
    {
        public string Account { get; set; }
        public string Category { get; set; }
        public string FileSummaryRowType { get; set; }
        public Currency AmountInfo { get; set; }
    }

    public class Currency
    {
        public string CurrencyCode { get; set; }
        public decimal Value { get; set; }
    }

    public class DownloadedFile
    {
        /// <summary>The file as base64 text, in ASCII bytes.</summary>
        public byte[] FileContentBase64 { get; set; }
    }
}
