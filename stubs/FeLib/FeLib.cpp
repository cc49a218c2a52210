// Stand-in for the native FeLib solver library. RunSLIM and RunSCAF both return the Tutte embedding,
// the map that SLIM and SCAF start from; the energy minimisation of SLIM and SCAF and iterNum are not kept.
#include <Eigen/Sparse>
#include <set>
#include <vector>

extern "C" int RunSLIM(double* V, int vCount, int* F, int fCount, int energyType, int iterNum, double* uv_out)
{
    if (energyType != 0 && energyType != 1) return 0;
    std::set<std::pair<int, int>> halfEdges, edges;
    for (int i = 0; i < fCount * 3; i++)
    {
        int j = i % 3 == 2 ? i - 2 : i + 1;
        if (F[i] < 0 || F[i] >= vCount) return 0;
        halfEdges.insert({ F[i], F[j] });
        edges.insert(std::minmax(F[i], F[j]));
    }

    // A boundary edge is used by one triangle only, so its reverse is missing.
    std::vector<int> next(vCount, -1), loop;
    int start = -1;
    for (auto& e : halfEdges)
    {
        if (!halfEdges.count({ e.second, e.first })) next[start = e.first] = e.second;
    }
    if (start < 0) return 0;
    Eigen::Map<const Eigen::MatrixXd> points(V, 3, vCount);
    std::vector<double> length(1, 0.0);
    for (int v = start; loop.empty() || v != start; v = next[v])
    {
        if (next[v] < 0 || (int)loop.size() == vCount) return 0;
        loop.push_back(v);
        length.push_back(length.back() + (points.col(next[v]) - points.col(v)).norm());
    }

    // Boundary rows pin a vertex on the unit circle by arc length; every other row puts it at the
    // mean of its neighbours.
    std::vector<Eigen::Triplet<double>> entries;
    Eigen::MatrixXd b = Eigen::MatrixXd::Zero(vCount, 2);
    std::vector<bool> pinned(vCount, false);
    for (size_t i = 0; i < loop.size(); i++)
    {
        double angle = 2 * M_PI * length[i] / length.back();
        pinned[loop[i]] = true;
        entries.push_back({ loop[i], loop[i], 1.0 });
        b.row(loop[i]) << std::cos(angle), std::sin(angle);
    }
    for (auto& e : edges)
    {
        for (auto& vw : { e, std::make_pair(e.second, e.first) })
        {
            if (pinned[vw.first]) continue;
            entries.push_back({ vw.first, vw.first, 1.0 });
            entries.push_back({ vw.first, vw.second, -1.0 });
        }
    }
    Eigen::SparseMatrix<double> A(vCount, vCount);
    A.setFromTriplets(entries.begin(), entries.end());
    Eigen::SparseLU<Eigen::SparseMatrix<double>> solver(A);
    if (solver.info() != Eigen::Success) return 0;
    Eigen::MatrixXd uv = solver.solve(b);
    if (solver.info() != Eigen::Success) return 0;
    Eigen::Map<Eigen::MatrixXd>(uv_out, 2, vCount) = uv.transpose();
    return 1;
}

extern "C" int RunSCAF(double* V, int vCount, int* F, int fCount, int energyType, int iterNum, double* uv_out)
{
    return RunSLIM(V, vCount, F, fCount, energyType, iterNum, uv_out);
}
