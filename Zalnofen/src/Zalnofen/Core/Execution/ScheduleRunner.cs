/*
 * Prepares and starts a run. Run first creates a fresh dated report folder with its subfolders and
 * stores the paths on the suite. It then loads, initializes and collects one controller per step
 * in step order, and finally loads the master controller and shows it with the whole list.
 * Controllers are located by class name in assemblies beside the executing program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Zalnofen.Core.App;
using Zalnofen.Core.Configuration;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.Execution
{
    public class ScheduleRunner
    {
        private readonly Suite _suite;
        private readonly List<IStepController> _stepControllers = new List<IStepController>();

        public ScheduleRunner(Suite suite)
        {
            _suite = suite;
        }

        public void Run(bool silent)
        {
            // Runs first so that the suite's folder paths are set before any controller is
            // initialized with the suite.
            PrepareSchedule();

            foreach (var step in _suite.Steps)
            {
                var stepController = CreateStepController(step);
                stepController.Initialize(_suite, step.Options);
                _stepControllers.Add(stepController);
            }

            var controller = CreateMasterController();
            controller.Show(_suite, _stepControllers);
        }

        private void PrepareSchedule()
        {
            _suite.WorkingFolder = GetReportFolder();

            _suite.ImagesFolder = GetSubFolder(_suite.WorkingFolder, Branding.ReportImages);
            _suite.FilesFolder = GetSubFolder(_suite.WorkingFolder, Branding.ReportFiles);
            _suite.UserFilesFolder = GetSubFolder(_suite.WorkingFolder, Branding.ReportUserFiles);
            _suite.HtmlFilesFolder = GetSubFolder(_suite.WorkingFolder, Branding.ReportHtmlFiles);
        }

        protected T CreateUIController<T>(string assemblyName, string className) where T : class
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                // An empty assembly name means the suite's UI source, which itself defaults to the
                // branded assembly.
                assemblyName = _suite.UISource;
            }
            assemblyName = ReturnFullPath(assemblyName);
            var controller = TypeActivator.Activate<T>(assemblyName, className);
            if (controller == null)
            {
                // A type that cannot be activated is reported through ErrorHandler with the class
                // name.
                ErrorHandler.Error(Strings.ETypeNotFound, className);
            }
            return controller;
        }

        private IStepController CreateStepController(Step step)
        {
            // A step named Export is looked up as the class ExportController.
            return CreateUIController<IStepController>(step.Assembly, step.Name + "Controller");
        }

        private IMasterController CreateMasterController()
        {
            return CreateUIController<IMasterController>(string.Empty, "MasterController");
        }

        private static string ReturnFullPath(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                // An empty name becomes ".", giving the program's own folder.
                assemblyName = ".";
            }
            var rootFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Names are joined with a backslash to the folder that holds the executing assembly,
            // so relative names resolve there whatever the current directory is.
            return rootFolder + "\\" + assemblyName;
        }

        private static string GetReportFolder()
        {
            // Month and day are zero-padded, so the 5th of December gives "Report20241205".
            var reportFolder = string.Format("{0}\\Report{1}{2:D2}{3:D2}", Branding.AppName, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            // Personal is the user's documents folder.
            var baseFolder = Services.FileSystem.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), reportFolder);
            var numberedFolder = baseFolder + "_01";
            var i = 1;
            // The first pass rechecks _01 before counting up: with _01 and _02 present, the checks
            // run _01, _01, _02, _03, and _03 is created. From 100 on, the suffix simply grows to
            // three digits.
            while (Services.FileSystem.Directory.Exists(numberedFolder))
            {
                numberedFolder = string.Format("{0}_{1:D2}", baseFolder, i);
                i++;
            }
            Services.FileSystem.Directory.CreateDirectory(numberedFolder);
            return numberedFolder;
        }

        private static string GetSubFolder(string folder, string subfolder)
        {
            var subFolderPath = Services.FileSystem.Path.Combine(folder, subfolder);
            // An existing subfolder is reused as it is.
            if (!Services.FileSystem.Directory.Exists(subFolderPath))
            {
                Services.FileSystem.Directory.CreateDirectory(subFolderPath);
            }
            return subFolderPath;
        }
    }
}
