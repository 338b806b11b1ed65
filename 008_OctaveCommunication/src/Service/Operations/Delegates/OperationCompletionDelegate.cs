using System;

namespace Octave.Communication.Service.Operations.Delegates
{
	/// <summary>
	/// Delegate function for operation completion callback
	/// </summary>
	/// <param name="pOperation">The operation that completed</param>
	public delegate void OperationCompletionDelegate(OperationBase pOperation);
}
