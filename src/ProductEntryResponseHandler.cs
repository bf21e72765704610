/*
 * Declares the callback for a product entry request, passing the response and a success flag.
 */
namespace RalveZa
{
    public delegate void ProductEntryResponseHandler(GetProductEntryResponseVO productResponse, bool success);
}
