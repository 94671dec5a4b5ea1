/*
 * Starts the wizard by wrapping the suite and step controllers in a MasterViewModel. That view
 * model is shown in a MasterForm through Application.Run, which blocks until the form closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
    /// <summary>
    /// Front controller to support wizard workflow.
    /// </summary>
    public class MasterController : IMasterController
    {
        #region IMasterController

        public void Show(Core.Configuration.Suite suite, List<IStepController> stepControllers)
        {
            Application.Run(new MasterForm(new MasterViewModel(suite, stepControllers)));
        }

        #endregion
    }
}
