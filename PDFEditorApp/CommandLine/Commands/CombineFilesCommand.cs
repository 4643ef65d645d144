/*
 * Copies the given file paths into its own list at construction, so later changes to the caller's
 * sequence have no effect. Executing the command hands that list to a combine-files provider and
 * returns a task that has already completed.
 */
using QuareFen.CommandLine.Commands;
using PDFEditorApp.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PDFEditorApp.CommandLine.Commands
{
    class CombineFilesCommand : IStartupCommand
    {
        private readonly List<string> filesToCombine;

        public CombineFilesCommand(IEnumerable<string> filesToCombine)
        {
            this.filesToCombine = new List<string>(filesToCombine);
        }

        public Task Execute()
        {
            var fileProvider = new CombineFilesProvider();
            fileProvider.Provide(this.filesToCombine);

            return Task.CompletedTask;
        }
    }
}
