// Example host: does the part of a COM host that loads TaldatoBgLink, from the console. Each line
// of standard input names one member of ITaldatoBgLink_v2_0 and its arguments, for example
// "UploadFile pay.txt 1234567 1 LB false false"; what comes back is printed, then ResultInfo.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LandeTor;
using LandeTor.Error;
using LandeTor.File;
using LandeTor.UserRights;

namespace Host
{
    /// <summary>
    /// Runs a read, call and print loop on one facade object, so each command sees the state that
    /// earlier commands left in it.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Runs the main thread in a single-threaded COM apartment, the model that Windows Forms
        /// and many COM components need.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ITaldatoBgLink_v2_0 bgLink = new TaldatoBgLink();
            // The log path is the first command-line argument if one is given, else
            // TaldatoBgLink.log in the program's folder. Init runs once, before any command is
            // read.
            bgLink.Init("Host", args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TaldatoBgLink.log"));

            string line;
            // ReadLine returns null at end of input, which ends the program. An empty line is not
            // the end.
            while ((line = Console.ReadLine()) != null)
            {
                // Null separators split on any whitespace and empty entries are dropped, so "
                // Logon  " gives one word. An argument can therefore never contain a space.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // Names match ignoring case, so "logon" finds Logon. Only methods are found: the
                // ResultInfo property is reachable only as get_ResultInfo.
                MethodInfo method = words.Length == 0 ? null : typeof(ITaldatoBgLink_v2_0).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // A known name with the wrong count is rejected as well: UploadFile needs exactly
                // six words after it.
                if (method == null || method.GetParameters().Length != words.Length - 1)
                {
                    Console.WriteLine("Unknown command or wrong number of arguments: " + line);
                    continue;
                }
                try
                {
                    // Convert.ChangeType turns "1" into int 1 and "false" into bool false. A word
                    // that does not convert throws before the member is called, yet ResultInfo is
                    // still printed afterwards.
                    object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
                    Print(method.Invoke(bgLink, arguments));
                }
                catch (Exception e)
                {
                    // Invoke wraps an exception thrown by the member in a
                    // TargetInvocationException, so the inner message is shown. A failed
                    // conversion arrives unwrapped.
                    Console.WriteLine("Exception: " + (e.InnerException ?? e).Message);
                }
                IResultInfo result = bgLink.ResultInfo;
                Console.WriteLine("ResultInfo: IsOk={0} UserCanceled={1} ErrorCode={2} UserMessage={3}", result.IsOk, result.UserCanceled, result.ErrorCode, result.UserMessage);
            }
        }

        /// <summary>
        /// The first matching branch wins. An error dialog is shown rather than printed. Null,
        /// which Invoke returns for void members, prints nothing.
        /// </summary>
        static void Print(object value)
        {
            if (value is IErrorMessageDialog)
            {
                ((IErrorMessageDialog)value).Show();
            }
            else if (value is IUserRights)
            {
                IUserRights rights = (IUserRights)value;
                Console.WriteLine("User {0} {1}", rights.UserName, rights.CivicNumber);
                foreach (IRole role in rights.Roles)
                {
                    Console.WriteLine("  Role {0} {1}", role.Id, role.Name);
                    foreach (IProduct product in role.Products)
                    {
                        Console.WriteLine("    Product {0} {1} {2}", product.ID, product.Name, product.ProductType);
                        foreach (ICustomer customer in product.Customers ?? new ICustomer[0])
                        {
                            Console.WriteLine("      Customer {0} {1} Info={2}", customer.ID, customer.Name, customer.Info);
                            foreach (IBGNumber bgNumber in customer.BGNumbers)
                            {
                                Console.WriteLine("        BG {0} {1} HCLNR={2} Default={3} ServiceBureauAttest={4}", bgNumber.ID, bgNumber.Name, bgNumber.HCLNR, bgNumber.IsDefault, bgNumber.IsServiceBureauAttest);
                            }
                        }
                    }
                }
            }
            else if (value is IUploadedFiles)
            {
                IUploadedFiles files = (IUploadedFiles)value;
                // Each list is read by index from 0 to its count minus one. Pending files also
                // print their signature counts and each signer.
                for (long i = 0; i < files.FilesCount; i++)
                {
                    Print("File", files.GetFile(i));
                }
                for (long i = 0; i < files.PendingFilesCount; i++)
                {
                    IFileInfoWaiting file = files.GetPendingFile(i);
                    Print("Pending", file);
                    Console.WriteLine("  Signatures {0} of {1}", file.SignaturePerformed, file.SignatureRequested);
                    for (long k = 0; k < file.NrOfSigners; k++)
                    {
                        ISignatureInfo signer = file.GetSignerAt(k);
                        Console.WriteLine("  Signed {0:yyyy-MM-dd HH:mm:ss} by {1} {2}", signer.SignedDate, signer.Person.Name, signer.Person.CivicNumber);
                    }
                }
                for (long i = 0; i < files.ProcessFilesCount; i++)
                {
                    Print("Processed", files.GetProcessedFile(i));
                }
            }
            else if (value is IDownloadableFiles)
            {
                IDownloadableFiles files = (IDownloadableFiles)value;
                for (long i = 0; i < files.Count; i++)
                {
                    Print("Downloadable", files.GetFileAt(i));
                }
            }
            else if (value != null)
            {
                Console.WriteLine(value);
            }
        }

        /// <summary>
        /// Prints one line per file for the uploaded, pending, processed and downloadable lists,
        /// with the delivery time given to the second.
        /// </summary>
        static void Print(string kind, IFileInfo file)
        {
            Console.WriteLine("{0} {1} customer={2} product={3} test={4} status={5} delivered={6:yyyy-MM-dd HH:mm:ss} downloadable={7}",
                kind, file.FileID, file.CustomerNumber, file.Product.ID, file.IsTestFile, file.StatusCode, file.DeliveryDateTime, file.IsDownloadable);
        }
    }
}
