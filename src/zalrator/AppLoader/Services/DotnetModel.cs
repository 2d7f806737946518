/*
 * Turns one row of the SDK's template list into a model: the pieces returned by SplitDoubleSpace
 * fill Name, Solution, Languages and Tags, in that order. Solution is the value
 * SolutionDotnetService hands to the SDK service when it creates a project or asks for a
 * template's help text.
 */
using System;

namespace zalrator.AppLoader.Services
{
    public class DotnetModel
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Solution;
        public string Solution
        {
            get { return this._Solution; }
            set { this._Solution = value; }
        }

        private string _Languages;
        public string Languages
        {
            get { return _Languages; }
            set { _Languages = value; }
        }

        private string _Tags;
        public string Tags
        {
            get { return _Tags; }
            set { _Tags = value; }
        }

        public DotnetModel(string dotnetLine)
        {
            // Missing columns leave their properties null, so a row with two pieces sets only Name
            // and Solution.
            var values = dotnetLine.SplitDoubleSpace();

            if (values.Length > 0)
                this.Name = values[0];

            if (values.Length > 1)
                this.Solution = values[1];

            if (values.Length > 2)
                this.Languages = values[2];

            if (values.Length > 3)
                this.Tags = values[3];
        }

        public override string ToString()
        {
            return this.Name + " -> " + this.Solution;
        }
    }
}
