/*
 * Generic path finder that writes a path from start to finish into a ref list.
 */
using System.Collections.Generic;

namespace Match3Engine.Utility.Navigation
{
	public interface IPathFinder<T> {

		void GetPath( T start, T finish, ref List<T> path );
	}
}
