/*
 * Function type mapping a product object to a cell id string.
 */
namespace RalveZa
{
	public delegate string GetCellIdDelegate(object product);
}
