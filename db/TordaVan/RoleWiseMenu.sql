CREATE TABLE IF NOT EXISTS Menu (
    MenuId INT AUTO_INCREMENT PRIMARY KEY,
    MenuName VARCHAR(100) NOT NULL,
    IconClass VARCHAR(100) NULL,
    ParentMenuId INT NULL,
    MenuUrl VARCHAR(200) NULL,
    DisplayOrder INT NOT NULL DEFAULT 0,
    Active BOOLEAN NOT NULL DEFAULT TRUE,
    UserId INT NULL
);

CREATE TABLE IF NOT EXISTS RoleWiseMenu (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    RoleId INT NOT NULL,
    MenuIds VARCHAR(1000) NOT NULL,
    UserId INT NULL,
    UNIQUE KEY UQ_RoleWiseMenu_CompanyRole (CompanyId, RoleId)
);

-- The menus that roles are given (no job creates them).
INSERT IGNORE INTO Menu (MenuId, MenuName, IconClass, ParentMenuId, MenuUrl, DisplayOrder, Active) VALUES
    (1, 'Dashboard', 'fa fa-home', NULL, '/dashboard', 1, TRUE),
    (2, 'Masters', 'fa fa-database', NULL, NULL, 2, TRUE),
    (3, 'Company', 'fa fa-building', 2, '/masters/company', 3, TRUE),
    (4, 'Party', 'fa fa-handshake', 2, '/masters/party', 4, TRUE),
    (5, 'Machines', 'fa fa-cogs', 2, '/masters/machine', 5, TRUE),
    (6, 'Uniforms', 'fa fa-tshirt', 2, '/masters/uniform', 6, TRUE),
    (7, 'Employees', 'fa fa-users', NULL, '/employee', 7, TRUE),
    (8, 'Work Orders', 'fa fa-file-contract', NULL, '/work-order', 8, TRUE),
    (9, 'Payroll', 'fa fa-money-bill', NULL, '/payroll', 9, TRUE),
    (10, 'Reports', 'fa fa-chart-bar', NULL, '/reports', 10, TRUE),
    (11, 'Quiz', 'fa fa-question-circle', NULL, '/quiz', 11, TRUE),
    (12, 'Users and Roles', 'fa fa-user-shield', NULL, '/admin/roles', 12, TRUE);

DELIMITER //

-- MenuIds is a comma-separated list of menu ids; MenuName the names of those menus, in display order.
CREATE OR REPLACE PROCEDURE udspRoleWiseMenuSelect(IN p_CompanyId INT, IN p_Id INT)
BEGIN
    SELECT rwm.Id, rwm.CompanyId, rwm.RoleId, rwm.MenuIds, r.RoleName, c.CompanyName,
        (SELECT GROUP_CONCAT(m.MenuName ORDER BY m.DisplayOrder, m.MenuId SEPARATOR ', ')
         FROM Menu m WHERE FIND_IN_SET(m.MenuId, REPLACE(rwm.MenuIds, ' ', '')) > 0) AS MenuName
    FROM RoleWiseMenu rwm
    LEFT JOIN Role r ON r.RoleId = rwm.RoleId
    LEFT JOIN Company c ON c.CompanyId = rwm.CompanyId
    WHERE (p_CompanyId IS NULL OR rwm.CompanyId = p_CompanyId)
        AND (p_Id IS NULL OR rwm.Id = p_Id)
    ORDER BY r.RoleName, rwm.Id;
END //

-- One row for a company and role: a second one is refused.
CREATE OR REPLACE PROCEDURE udspRoleWiseMenuInsert(IN p_CompanyId INT, IN p_RoleId INT, IN p_MenuIds VARCHAR(1000),
    IN p_UserId INT)
BEGIN
    INSERT INTO RoleWiseMenu (CompanyId, RoleId, MenuIds, UserId) VALUES (p_CompanyId, p_RoleId, p_MenuIds, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspRoleWiseMenuUpdate(IN p_Id INT, IN p_CompanyId INT, IN p_RoleId INT,
    IN p_MenuIds VARCHAR(1000), IN p_UserId INT)
BEGIN
    UPDATE RoleWiseMenu
    SET CompanyId = p_CompanyId, RoleId = p_RoleId, MenuIds = p_MenuIds, UserId = p_UserId
    WHERE Id = p_Id;
END //

CREATE OR REPLACE PROCEDURE udspRoleWiseMenuDelete(IN p_Id INT)
BEGIN
    DELETE FROM RoleWiseMenu WHERE Id = p_Id;
END //

-- The menus of a role in a company.
CREATE OR REPLACE PROCEDURE udspCompanyRoleWiseMenuSelect(IN p_CompanyId INT, IN p_RoleId INT)
BEGIN
    SELECT rwm.MenuIds,
        (SELECT GROUP_CONCAT(m.MenuName ORDER BY m.DisplayOrder, m.MenuId SEPARATOR ', ')
         FROM Menu m WHERE FIND_IN_SET(m.MenuId, REPLACE(rwm.MenuIds, ' ', '')) > 0) AS MenuName
    FROM RoleWiseMenu rwm
    WHERE rwm.CompanyId = p_CompanyId AND rwm.RoleId = p_RoleId;
END //

DELIMITER ;
