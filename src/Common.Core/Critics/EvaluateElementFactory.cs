using Common.SharedObject;

namespace Common.Core.Critics
{
    public class EvaluateElementFactory : IEvaluateElementFactory
    {
        public EvaluateElement GetEvaluateElement()
        {
            return new EvaluateElement();
        }
    }
}
