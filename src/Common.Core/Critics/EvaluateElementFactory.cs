/*
 * Returns a new EvaluateElement on each call through the IEvaluateElementFactory interface.
 */
using Common.SharedObject;

namespace Common.Core.Critics
{
    public interface IEvaluateElementFactory
    {
        EvaluateElement GetEvaluateElement();
    }

    public class EvaluateElementFactory : IEvaluateElementFactory
    {
        public EvaluateElement GetEvaluateElement()
        {
            return new EvaluateElement();
        }
    }
}
