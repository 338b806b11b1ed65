namespace ZendeBex.DataCollector.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A class that represents the unit execution.
    /// </summary>
    public class UnitExecution
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="unitId">The unit ID.</param>
        /// <param name="inputParameters">A dictionary where the keys are the parameters names and the values are the parameters values.</param>
        /// <param name="outputParameters">A dictionary where the keys are the parameters names and the values are the parameters values.</param>
        /// <param name="unitResult">The unit result.</param>
        public UnitExecution(ulong unitId, 
            IDictionary<string, string> inputParameters, 
            IDictionary<string, string> outputParameters, 
            string unitResult)
        {
            // Both dictionaries are held by reference and may be null; nothing checks duplicate or
            // empty names beyond what the dictionary itself enforces.
            UnitId = unitId;
            InputParameters = inputParameters;
            OutputParameters = outputParameters;
            UnitResult = unitResult;
        }

        /// <summary>
        /// Gets the unit ID.
        /// </summary>
        public ulong UnitId { get; }

        /// <summary>
        /// Gets a dictionary where the keys are the parameters names and the values are the parameters values.
        /// </summary>
        public IDictionary<string, string> InputParameters { get; }

        /// <summary>
        /// Gets a dictionary where the keys are the parameters names and the values are the parameters values.
        /// </summary>
        public IDictionary<string, string> OutputParameters { get; }

        /// <summary>
        /// Gets the unit result.
        /// </summary>
        public string UnitResult { get; }
    }
}
