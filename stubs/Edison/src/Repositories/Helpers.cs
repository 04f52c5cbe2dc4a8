// Stand-in for Edison's helpers that the project registers but never calls into: kept as plain
// classes with the constructors the container builds them with.
using Edison.Model;

namespace Edison.Repositories.Potens
{
    public class JitMaker
    {
    }

    public static class JitStats
    {
        public static void Report()
        {
        }
    }

    public interface IAccountTranslation
    {
    }

    public class AccountTranslation : IAccountTranslation
    {
        public AccountTranslation(Company company, string edisonDatabasePath)
        {
        }
    }

    public class UnbrokenSeriesChecker
    {
        public UnbrokenSeriesChecker(string edisonDatabasePath, Company company)
        {
        }
    }
}
