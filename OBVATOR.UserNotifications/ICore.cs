using System.Collections.Generic;

namespace OBVATOR.Model
{
    /// <summary>
    /// What the error-report mail sender needs from the program; MainPresenter implements it.
    /// </summary>
    public interface ICore
    {
        List<string> Get_ObvatorSettings_ListErrorReportMailAddresses();
    }
}
