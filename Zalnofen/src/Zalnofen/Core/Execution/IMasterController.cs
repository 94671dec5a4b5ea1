using System.Collections.Generic;
using Zalnofen.Core.Configuration;

namespace Zalnofen.Core.Execution
{
    /// <summary>
    /// Shows the steps' controllers as one wizard.
    /// </summary>
    public interface IMasterController
    {
        void Show(Suite suite, List<IStepController> stepControllers);
    }
}
