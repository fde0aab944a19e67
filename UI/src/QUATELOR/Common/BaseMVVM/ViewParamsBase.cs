/*
 * Empty base class for parameters given to views and view models.
 */
using Core.ErrorHandling;

namespace QUATELOR.Common.BaseMVVM
{
  public class ViewParamsBase
  {
  }
}
