using System;
using System.IO;
using Edison.Model;
using OBVATOR.DraraRex.Palette;
using StructureMap;

namespace OBVATOR.Core
{
    /// <summary>
    /// Makes the two Core calls no program makes: IniConverter.Read on an OBVATOR.INI (the one beside
    /// the exe unless a third argument names one), and AddInvoiceWorkPackage sending its test invoice
    /// to Palette for Edison company 100. Arguments: edison-folder palette-url [ini-file].
    /// </summary>
    internal class Program : IStepListener
    {
        private static void Main(string[] args)
        {
            var iniFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OBVATOR.INI");
            foreach (var companyConfiguration in new IniConverter(iniFile).Read())
                Console.WriteLine("OBVATOR.INI: företag {0}", companyConfiguration.CompanyId);

            var configurator = new Configurator(args[0]);
            var company = configurator.GetCompanyRepository().Get("100");
            var configuration = PaletteFactory.CreateSoapFactory(args[1], "BG2test", "100", "PALETTE", "edisonintegration", "hemligt")
                .GetCompanyConfiguration("100", false, false, 0);

            // GetJob sets the container up for the company and its configuration, which registers
            // AddInvoiceWorkPackage beside the job.
            configurator.GetJob(company, configuration, false, true);
            var workPackage = ObjectFactory.GetInstance<AddInvoiceWorkPackage>();
            workPackage.SetStepListener(new Program());
            workPackage.Work(new JobResult());
        }

        public void Step(Company company, string message)
        {
            Console.WriteLine("{0}: {1}", company.Name, message);
        }

        public void Step(Company company)
        {
        }
    }
}
