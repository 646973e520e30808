/*
 * Six named progress-bar text modes; values run 0 to 5 in declaration order.
 */
namespace Mapper.Common
{
    public enum ProgressBarDisplayMode
    {
        NoText,
        Percentage,
        CurrProgress,
        CustomText,
        TextAndPercentage,
        TextAndCurrProgress
    }
}
